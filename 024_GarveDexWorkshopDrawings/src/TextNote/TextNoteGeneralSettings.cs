/*
 * Adds a text note type and a tag type to the base settings, with a step that copies a given tag
 * type in under set conditions.
 */
using GarveDex.Common.Model;

namespace GarveDex.WorkshopDrawings.TextNote
{
    public class TextNoteGeneralSettings : TextNoteGeneralSettingsBase
    {
        /// <summary>
        /// Fills TagType only while it still has the id of DisplayModel.GetNone(), CreateTags is
        /// true and CreateTextNotes is false; otherwise the current TagType is kept.
        /// </summary>
        public void ImportTagTypeFromOldConfigs(DisplayModel tagType)
        {
            if (this.TagType.Id == DisplayModel.GetNone().Id && this.CreateTags && !this.CreateTextNotes)
            {
                this.TagType = new DisplayModelDTO(tagType);
            }
        }
        /// <summary>
        /// Indicates if some tag type has been set.
        /// </summary>
        public bool CreateTagsIfTagTypeIsSet => this.TagType.Id != DisplayModel.GetNone().Id;
        public DisplayModel TextNoteType { get; set; } = new();
        public DisplayModelDTO TagType { get; set; } = new();
    }
}
