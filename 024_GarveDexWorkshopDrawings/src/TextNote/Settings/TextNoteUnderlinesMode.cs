using GarveDex.Wpf.Extensions.Attributes;

namespace GarveDex.WorkshopDrawings.TextNote.Settings {
    /// <summary>
    /// Values 0 to 3 in declaration order (Connected names ConnectedUnderlines); append new modes to keep stored values.
    /// </summary>
    public enum TextNoteUnderlinesMode {
        [LocalizationKey("labelNoUnderlines", "No Underlines")]
        NoUnderlines,
        [LocalizationKey("labelUnderlines", "Underlines")]
        Underlines,
        [LocalizationKey("labelConnectedUnderlines", "Connected Underlines")]
        ConnectedUnderlines,
        JoinByCorners,
        Connected = ConnectedUnderlines
    }
}
