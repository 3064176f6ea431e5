using System;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Openings;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.Model;
using GarveDex.Revit.FramingExtensions4D.Classes.Mark;
using GarveDex.Revit.FramingExtensions4D.Classes.Utils;
using GarveDex.Revit.FramingExtensions4D.Forms.RP;
using GarveDex.Wpf.Extensions.ObservableCollections;
using Prism.Events;

namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Ridge
{
    /// <summary>
    /// The ridge tab of the configuration dialog: the type of the studs at the ridges of the frame's top and bottom
    /// profiles. Its row is named without a group, as the dialog's copying of the common types looks for it.
    /// </summary>
    public class RidgeVmsManager
    {
        private const string TypeRule = "ruleBeamType";

        private readonly RidgeSettings _settings;
        private readonly RuleParameterProviderBase _tab = new RuleParameterProviderBase();

        public RidgeVmsManager(Document doc, RidgeSettings settings, IEventAggregator eventAggregator, TotalFrame frame)
        {
            _settings = settings;
        }

        public void Create(BeamTypesCahce beamCache, ConfigurationType ct, StructuralMaterialType mt, TypesFilter typesFilter)
        {
            _tab.GroupName = _settings.GroupName;
            _tab.StudsType = StudType.VerticalStud;
            _tab.DisplayName = FramingLocalizationUtils.GetString("globalCaptionRidgeStud");
            _tab.RuleParameters = new ObservableCollectionEx<RuleParameterExtended>
            {
                new RuleParameterExtended
                {
                    Name = TypeRule,
                    Caption = FramingLocalizationUtils.GetString("globalCaptionBeamType"),
                    ValueString = _settings.TypeName,
                    Group = _settings.GroupName
                }
            };
        }

        public ObservableCollectionEx<IRuleParameterExtendedProvider> GetTabs() => new ObservableCollectionEx<IRuleParameterExtendedProvider> { _tab };

        /// <summary>Puts the type the tab holds back into the ridge settings.</summary>
        public void Update()
        {
            var typeName = _tab.RuleParameters.FindParameter(TypeRule)?.ValueString;
            if (!string.IsNullOrEmpty(typeName))
                _settings.TypeName = typeName;
        }

        public void ExecuteOnRuleParameters(Action<ObservableCollectionEx<RuleParameterExtended>> actionToExecute)
            => actionToExecute(_tab.RuleParameters);
    }
}
