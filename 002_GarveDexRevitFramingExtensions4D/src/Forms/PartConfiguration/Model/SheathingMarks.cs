/*
 * Carries the editable mark fields for one sheathing layer, with defaults for a sheathing member
 * marked SH, and turns them into stud mark parameters. The layer type passed to the conversion
 * supplies both layer strings, and the host string is read from shared global state each time the
 * conversion runs.
 */
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using Config = GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;

namespace GarveDex.Revit.FramingExtensions4D.Forms.PartConfiguration.Model
{
    public class SheathingMarks : View.UiGroupCaption
    {
        public string FramingMember { get; set; } = "Framing Sheathing";
        public string FramingMemberDescription { get; set; } = "Sheathing";
        public string FramingMemberType { get; set; } = "Sheathing";
        public string FramingMemberMark { get; set; } = "SH";
        /// <summary>
        /// Empty by default; this field and SmartDetailConfiguration are still written into
        /// AdditionalData when empty, not skipped.
        /// </summary>
        public string FramingConfiguration { get; set; } = "";
        public string SmartDetailConfiguration { get; set; } = "";
        public string CncConfiguration { get; set; } = "";
        /// <summary>
        /// Builds a new parameter object on every call; the two configuration fields with no direct
        /// counterpart go into AdditionalData under their captions, and the configuration type is
        /// always wood.
        /// </summary>
        public Classes.Mark.StudMarkParameters ToStudMarkParameters(Frame.Layers.FrameLayerType flt)
        {
            var markParams = new Classes.Mark.StudMarkParameters()
            {
                FramingMember = this.FramingMember,
                FramingMemberDescription = this.FramingMemberDescription,
                FramingMemberType = this.FramingMemberType,
                FramingMemberMark = this.FramingMemberMark,
                Framing = GLOBAL_STATE.GetToolFrameHostString(),
                FramingLayer = Classes.Utils.EnumHellper.GetDescription(flt),
                FrameHostLinkFramingType = Classes.Utils.EnumHellper.GetDescription(flt),
                CncConfiguration = this.CncConfiguration,
                ConfigurationType = Config.ConfigurationType.Wood,
                AdditionalData = new System.Collections.Generic.Dictionary<string, string>
                {
                    { "Part Detail Configuration", this.SmartDetailConfiguration },
                    { "Framing Configuration", this.FramingConfiguration }
                }
            };
            return markParams;
        }

    }
}
