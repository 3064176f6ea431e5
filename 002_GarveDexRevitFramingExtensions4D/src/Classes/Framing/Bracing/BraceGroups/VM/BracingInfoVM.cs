using System.ComponentModel;
using Autodesk.Revit.DB;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Types;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Openings;
using GarveDex.Revit.FramingExtensions4D.Classes.Utils;
using GarveDex.Revit.FramingExtensions4D.Forms.RP;
using GarveDex.Wpf.Extensions.ObservableCollections;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Framing.Bracing.BraceGroups.VM
{
    /// <summary>
    /// The bracing tab of the configuration dialog: whether bracing is inserted and the type of its braces, written
    /// back to the BracingInfo it shows. The type can't be set while no bracing is inserted.
    /// </summary>
    public class BracingInfoVM : RuleParameterProviderBase
    {
        private const string InsertBracingRule = "insertBracing_Rule";

        public BracingInfo _base;

        public BracingInfoVM(BracingInfo bracingInfo, TypesFilter typesFilter, ConfigurationType ct, bool enableFormulasForWoodElements)
        {
            _base = bracingInfo;
            GroupName = bracingInfo.GroupName;
        }

        public void CreateRuleParameters(Document doc, BeamTypesCahce beamCache, ConfigurationType ct)
        {
            RuleParameters = new ObservableCollectionEx<RuleParameterExtended>
            {
                RuleParameterExtended.CreateBooleanParameter(InsertBracingRule, FramingLocalizationUtils.GetString("globalCaptionInsertBracing"), _base.InsertBracing),
                CreateTypeRow(_base, doc)
            };
            PropertyChangedMy(RuleParameters.FindParameter(InsertBracingRule), null);
        }

        public void UpdateFromRuleParameters(Document doc)
        {
            _base.InsertBracing = RuleParameters.UpdateBoolean(InsertBracingRule, _base.InsertBracing);
            ReadTypeRow(RuleParameters, _base, doc);
        }

        public void PropertyChangedMy(object sender, PropertyChangedEventArgs e)
        {
            if (sender is RuleParameterExtended rp && rp.Name == InsertBracingRule)
                RuleParameters.SetReadOnlyForParameter(_base.GroupName + "ruleBeamType", !rp.GetValueBoolean());
        }

        /// <summary>
        /// The row of the type of a group's elements, named after the group ("...ruleBeamType"): the document's framing
        /// types, its value the unique id of the type chosen.
        /// </summary>
        internal static RuleParameterExtended CreateTypeRow(CommonTypeInfoBase info, Document doc) =>
            CommonTypeInfoBaseVM.CreateTypeRow(info, doc, new ElementCategoryFilter(BuiltInCategory.OST_StructuralFraming), false, info.GroupName);

        internal static void ReadTypeRow(ObservableCollectionEx<RuleParameterExtended> rows, CommonTypeInfoBase info, Document doc) =>
            CommonTypeInfoBaseVM.ReadTypeRow(rows, info, doc, info.GroupName);
    }
}
