using System;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Openings;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.Bracing.BraceGroups.VM;
using GarveDex.Revit.FramingExtensions4D.Classes.Mark;
using GarveDex.Revit.FramingExtensions4D.Forms.RP;
using GarveDex.Wpf.Extensions.ObservableCollections;
using Prism.Events;

namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical
{
    /// <summary>
    /// The tab of a vertical element added to a frame: its type and, where the element is added rather than modified,
    /// whether an external element is selected to place it by (told to the dialog, which renames its OK button).
    /// </summary>
    public class VerAdditionalElementVM : RuleParameterProviderBase
    {
        internal const string SelectExternalElementRule = "selectExternalElement";

        public AdditionalVerticalInfo _base;

        private readonly Action<bool> _selectExternalElementChanged;

        public VerAdditionalElementVM(AdditionalVerticalInfo info, ConfigurationType ct, TypesFilter typesFilter, Action<bool> selectExternalElementChanged)
        {
            _base = info;
            _selectExternalElementChanged = selectExternalElementChanged;
            GroupName = info.GroupName;
            StudsType = StudType.VerticalStud;
        }

        public void CreateRuleParameters(Document doc, BeamTypesCahce beamCache, ConfigurationType ct, StructuralMaterialType mt,
            AdditionalElementType additionalElementType, IEventAggregator eventAggregator, bool isModify, bool showSelectStartOffsetElementButton)
        {
            RuleParameters = new ObservableCollectionEx<RuleParameterExtended> { BracingInfoVM.CreateTypeRow(_base, doc) };
            if (_selectExternalElementChanged != null)
                RuleParameters.Add(CreateSelectExternalElementRow(_base.SelectExternalElement, _selectExternalElementChanged));
        }

        public void UpdateFromRuleParameters(Document doc, bool isModify)
        {
            BracingInfoVM.ReadTypeRow(RuleParameters, _base, doc);
            _base.SelectExternalElement = RuleParameters.UpdateBoolean(SelectExternalElementRule, _base.SelectExternalElement);
        }

        /// <summary>The row that asks for an external element to place by; each change of it is told to <paramref name="changed"/>.</summary>
        internal static RuleParameterExtended CreateSelectExternalElementRow(bool value, Action<bool> changed)
        {
            var row = RuleParameterExtended.CreateBooleanParameter(SelectExternalElementRule, Ac.Mui.Localization.GetString("buttonSelectExternalElement"), value);
            row.PropertyChanged += (sender, e) => changed(row.GetValueBoolean());
            return row;
        }
    }
}
