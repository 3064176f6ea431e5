using Autodesk.Revit.DB;
using GarveDex.Revit.FramingExtensions4D.Forms.RP;
using GarveDex.Wpf.Extensions.ObservableCollections;

namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
    /// <summary>
    /// The common tab of the wall framing: it holds no value of its own; the dialog adds the offsets' rows to it.
    /// </summary>
    public partial class WallCommonInfo
    {
        public void CreateRuleParameters(Document doc, string lengthFormat, string space)
        {
            RuleParameters = new ObservableCollectionEx<RuleParameterExtended>();
        }

        /// <summary>The rows it shows belong to the offsets section, which takes them back itself.</summary>
        public void UpdateFromRuleParameters(Document doc)
        {
        }
    }
}
