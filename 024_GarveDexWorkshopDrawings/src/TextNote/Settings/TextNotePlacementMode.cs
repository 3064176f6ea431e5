/*
 * Lists the text note placement modes. Each LocalizationKey pairs a resource key with a default
 * English caption, and values count from 0 in declaration order.
 */
using GarveDex.Wpf.Extensions.Attributes;

namespace GarveDex.WorkshopDrawings.TextNote.Settings {
    public enum TextNotePlacementMode {
        [LocalizationKey("globalCaptionDefaultSmartAssemblies", "Default")]
        DefaultSmartAssemblies,
        [LocalizationKey("globalCaptionHorizontalNotesOnLeft", "Horizontal Notes on Left")]
        HorizontalOnLeft,
        [LocalizationKey("globalCaptionHorizontalNotesOnRight", "Horizontal Notes on Right")]
        HorizontalOnRight,
        [LocalizationKey("globalCaptionBottomNotesOnLeftTopNotesOnRight", "Bottom Notes on Left / Top Notes on Right")]
        BottomNotesOnLeftTopNotesOnRight,
        [LocalizationKey("globalCaptionTextNotesCounterclockwise", "Counterclockwise")]
        Counterclockwise,
        [LocalizationKey("globalCaptionTextNotesClockwise", "Clockwise")]
        Clockwise,
        [LocalizationKey("globalCaptionTextNotesByShortDimensions", "Notes by Short Dimensions")]
        DefaultSmartAssembliesWithShortDimensions,
        /// <summary>
        /// This is the only mode without a LocalizationKey.
        /// </summary>
        DimensionWithTextNoteSmartAssemblies
    }
}
