using Autodesk.Revit.DB;
using GarveDex.Revit.FramingExtensions4D.Classes.Utils;
using GarveDex.Revit.FramingExtensions4D.Forms.RP;
using GarveDex.Wpf.Extensions.ObservableCollections;

namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
    /// <summary>
    /// The common tab of the wall framing: how far the frame stands off its host's ends ("LeftOffset",
    /// "RightOffset"); the dialog adds the offsets' rows to it.
    /// </summary>
    public partial class WallCommonInfo
    {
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
