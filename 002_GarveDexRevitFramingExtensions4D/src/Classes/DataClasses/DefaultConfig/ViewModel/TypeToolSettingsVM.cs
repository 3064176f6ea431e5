using System;
using System.ComponentModel;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Openings;
using GarveDex.Revit.FramingExtensions4D.Classes.Utils;
using GarveDex.Revit.FramingExtensions4D.Forms.RP;
using GarveDex.Wpf.Extensions.ObservableCollections;

namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel
{
    /// <summary>
    /// The tab of the tool's own settings, the ones that every configuration shares (the tool's stored copy of
    /// ToolSettings): whether the types filter narrows the type lists, and the main assembly and copies system.
    /// Turning the types filter on or off shows or hides its tab at once.
    /// </summary>
    public class TypeToolSettingsVM : RuleParameterProviderBase
    {
        private const string ActivateTypesFilterRule = "ruleActivateTypesFilter";
        private const string EnableMainAssemblyAndCopiesSystemRule = "ruleEnableMainAssemblyAndCopiesSystem";
        private readonly Action<bool> _showHideTypesFilter;

        /// <summary>Told when a row of the tab changes.</summary>
        public PropertyChangedEventHandler PropertyChangedHandler;

        public ToolSettings Base { get; }

        public TypeToolSettingsVM(ToolSettings toolSettings, Document doc, Action<bool> showHideTypesFilter)
        {
            Base = toolSettings;
            _showHideTypesFilter = showHideTypesFilter;
            GroupName = nameof(TypeToolSettingsVM);
        }

        public void CreateRuleParameters(Document doc, StructuralMaterialType mt, bool isInstanceConfiguration)
        {
            DisplayName = FramingLocalizationUtils.GetString("globalCaptionToolSettings");
            RuleParameters = new ObservableCollectionEx<RuleParameterExtended>
            {
                RuleParameterExtended.CreateBooleanParameter(ActivateTypesFilterRule,
                    FramingLocalizationUtils.GetString("globalCaptionActivateTypesFilter"), Base.ActivateTypesFilter),
                RuleParameterExtended.CreateBooleanParameter(EnableMainAssemblyAndCopiesSystemRule,
                    FramingLocalizationUtils.GetString("globalCaptionEnableMainAssemblyAndCopiesSystem"), Base.EnableMainAssemblyAndCopiesSystem)
            };
            RuleParameters.SetPropertyChangedEventHandler(PropertyChangedMy);
        }

        public void UpdateFromRuleParameters(Document doc)
        {
            Base.ActivateTypesFilter = RuleParameters.UpdateBoolean(ActivateTypesFilterRule, Base.ActivateTypesFilter);
            Base.EnableMainAssemblyAndCopiesSystem = RuleParameters.UpdateBoolean(EnableMainAssemblyAndCopiesSystemRule, Base.EnableMainAssemblyAndCopiesSystem);
        }

        private void PropertyChangedMy(object sender, PropertyChangedEventArgs e)
        {
            if (sender is RuleParameterExtended rp && rp.Name == ActivateTypesFilterRule)
                _showHideTypesFilter?.Invoke(rp.GetValueBoolean());
            PropertyChangedHandler?.Invoke(sender, e);
        }
    }
}
