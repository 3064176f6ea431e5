using GarveDex.Revit.FramingDimensioning.UI.Base;
using GarveDex.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ModelWrappers.TextNote;
using GarveDex.WorkshopDrawings.TextNote.Settings.Model;

namespace GarveDex.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ModelWrappers
{
    /// <summary>
    /// The text note settings of a dimension configuration, as its settings pane shows them.
    /// </summary>
    public class MainTextNoteSettingsWrapper : ModelWrapper<MainTextNoteSettings>
    {
        public MainTextNoteSettingsWrapper(MainTextNoteSettings model) : base(model)
        {
            TextNoteSettings = new TextNoteGeneralSettingsWrapper(model.TextNoteSettings, true);
        }

        public TextNoteGeneralSettingsWrapper TextNoteSettings { get; }
    }
}
