using System.Linq;
using GarveDex.Revit.FramingExtensions4D.Forms.RP;
using GarveDex.Wpf.Extensions.ObservableCollections;

namespace GarveDex.Revit.FramingExtensions4D.Forms
{
    // Moved here from DefaultFrameInfo.WPF.cs unchanged: the join tabs (Connections, ViewModel/Joins) call these,
    // and the dialog's other parts are not in the build yet.
    public partial class DefaultFrameInfoWPF
    {
        public static void ReTriggerFrameJoinBeamTypes(ObservableCollectionEx<RuleParameterExtended> ruleParameters, string groupName)
        {

            try
            {
                // Each lookup has its own try, so a failure on one name still lets the other two
                // run. A name that is not present gives null from FirstOrDefault, and
                // RetriggerRuleParameter ignores null. For example, groupName "Top" looks up
                // "ToprulerBeamType" in the form "{groupName}ruleBeamType", that is
                // "ToprruleBeamType" with the group name prefixed.
                try { RetriggerRuleParameter(ruleParameters.FirstOrDefault(x => x.Name == $"{groupName}ruleBeamType")); } catch { }
                try { RetriggerRuleParameter(ruleParameters.FirstOrDefault(x => x.Name == "CommonTypeInfoBaseruleBeamType")); } catch { }
                try { RetriggerRuleParameter(ruleParameters.FirstOrDefault(x => x.Name == "LNonRotatableTyperuleBeamType")); } catch { }
            }
            catch { }
        }


        public static void RetriggerRuleParameter(RuleParameterExtended rp)
        {
            try
            {
                if (rp != null)
                    rp.ValueString = rp.ValueString;
            }
            catch { }
        }
    }
}
