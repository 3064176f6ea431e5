using Autodesk.Revit.DB;
using GarveDex.Revit.FramingExtensions4D.Classes.Utils;
using GarveDex.Revit.FramingExtensions4D.Forms.RP;
using GarveDex.Wpf.Extensions.ObservableCollections;

namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
    /// <summary>
    /// The wall framing settings common to the whole frame (its side offsets among its rule parameters), as a section
    /// of the framing configuration.
    /// </summary>
    public class WallCommonInfo : RuleParameterTypeInfoBase
    {
        public WallCommonInfo()
        {
            GroupName = nameof(WallCommonInfo);
        }

        /// <summary>How far the frame stands off its host's left end (the "LeftOffset" rule parameter).</summary>
        public double LeftOffset { get; set; }

        /// <summary>How far the frame stands off its host's right end (the "RightOffset" rule parameter).</summary>
        public double RightOffset { get; set; }

        public void CreateRuleParameters(Document doc, string lengthFormat, string space)
        {
            RuleParameters = new ObservableCollectionEx<RuleParameterExtended>
            {
                RuleParameterExtended.CreateLength(doc, nameof(LeftOffset), space + FramingLocalizationUtils.GetString("globalCaptionLeftOffset"), LeftOffset, lengthFormat),
                RuleParameterExtended.CreateLength(doc, nameof(RightOffset), space + FramingLocalizationUtils.GetString("globalCaptionRightOffset"), RightOffset, lengthFormat)
            };
        }

        public void UpdateFromRuleParameters(Document doc)
        {
            LeftOffset = RuleParameters.UpdateDoubleLength(nameof(LeftOffset), doc, LeftOffset);
            RightOffset = RuleParameters.UpdateDoubleLength(nameof(RightOffset), doc, RightOffset);
        }
    }
}
