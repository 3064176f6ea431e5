using System.Collections.Generic;
using GarveDex.Common.Model;
using GarveDex.Revit.FramingDimensioning.UI.Base;
using GarveDex.WorkshopDrawings.TextNote;

namespace GarveDex.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ModelWrappers.TextNote
{
    /// <summary>
    /// The text note and tag types that dimensions get, chosen from the types of the document.
    /// </summary>
    public class TextNoteGeneralSettingsWrapper : ModelWrapper<TextNoteGeneralSettings>
    {
        public TextNoteGeneralSettingsWrapper(TextNoteGeneralSettings model, bool displayFullTextNoteSetting) : base(model)
        {
            DisplayFullTextNoteSetting = displayFullTextNoteSetting;
        }

        /// <summary>Whether the pane shows all the text note settings, or the types alone.</summary>
        public bool DisplayFullTextNoteSetting { get; }

        public List<DisplayModel> TextNoteTypes { get; set; }

        public List<DisplayModel> TagTypes { get; set; }

        public DisplayModel TextNoteType
        {
            get { return Model.TextNoteType; }
            set { SetValue(value); }
        }

        /// <summary>The tag type, kept in the settings by its id and name.</summary>
        public DisplayModel TagType
        {
            get { return new DisplayModel(Model.TagType.Id, Model.TagType.Name); }
            set { Model.TagType = new DisplayModelDTO(value); OnPropertyChanged(); }
        }
    }
}
