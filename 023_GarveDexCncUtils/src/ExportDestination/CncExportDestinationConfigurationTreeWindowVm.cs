/*
 * Builds the tree-window view model for one export destination configuration. It wraps the
 * configuration in a CncExportDestinationConfigurationVm and reads the default CNC configuration
 * to learn the machine type. It then creates a single Settings node whose tabs depend on that
 * type. While the tabs are built, the file and folder naming parts are filled from the document
 * and their naming-rule view models are created; the configuration manager reads those view models
 * back when saving. When there is no default CNC config, only the settings tab and the folder
 * naming tab appear.
 */
using GarveDex.CncUtils.BuisnessLogic.Providers;
using GarveDex.CncUtils.ExportDestination.Model;
using GarveDex.CommonControls.UI.TreeConfiguration;
using GarveDex.CommonControls.UI.TreeConfiguration.Classes;
using GarveDex.CommonControls.UI.TreeConfiguration.Classes.Interfaces;
using GarveDex.CommonControls.UI.TreeConfiguration.Infastructure.GenericConfig;
using GarveDex.ElementExtentions;
using GarveDex.ElementExtentions.StorageClasses.CNC.DataClasses;
using GarveDex.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig.NamingRules;
using GarveDex.Revit.FramingExtensions4D.Forms.CncExporter.DataClasses;
using GarveDex.Revit.FramingExtensions4D.Forms.CncExporter.Database;
using GarveDex.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.Tabs;
using GarveDex.Wpf.Extensions.ObservableCollections;
using Ac.Mui;

namespace GarveDex.CncUtils.ExportDestination
{
    public class CncExportDestinationConfigurationTreeWindowVm : TreeWindowVM
    {
        private DocumentContainer _docH;
        private CncConfig _defaultCncConfig;

        public CncExportDestinationConfigurationVm SAS { get; set; }

        public CncExportDestinationConfigurationTreeWindowVm(CncExportDestinationConfiguration sas, DocumentContainer docH)
            : base(sas)
        {
            _docH = docH;

            CncConfigRepositoryDummy repo = new CncConfigRepositoryDummy("");
            // Null when the repository has no default. Every later use of _defaultCncConfig goes
            // through null-conditional access.
            _defaultCncConfig = repo.GetDefaultConfig()?.Item;

            SAS = new CncExportDestinationConfigurationVm(sas, docH.CurrentProjectDocument, _defaultCncConfig?.CNC_Type);

            // InitTabs reads SAS, so it has to run after SAS is assigned above.
            InitTabs();
        }

        private void InitTabs()
        {
            var WindowTabAddedInVisible = new TreeWindowTab(Localization.GetString("globalCaptionSettingsTab"), "MetalCncSettings")
            {
                Data = SAS,
            };

            var tabAdditionalSettings = new TreeWindowTab(Localization.GetString("globalCaptionProfileName"), "ProfileNameTabDataTemplate")
            {
                Data = SAS.Model.ProfileNameSettings
            };
            var tabFileNaming = new TreeWindowTab(Localization.GetString("globalCaptionFileNaming"), "FileNamingTab") { Data = SAS.Model.FileNameSettings };
            var tabFolderNaming = new TreeWindowTab(Localization.GetString("globalCaptionFolderNaming"), "FolderNamingTab") { Data = SAS.Model.FolderNameSettings };

            var tabs = new ObservableCollectionEx<ITreeViewTabProvider>()
            {
                WindowTabAddedInVisible,
            };

            var cncType = _defaultCncConfig?.CNC_Type;

            // Comparing with true turns a null type into false, so with no default config the
            // profile name tab is skipped.
            if (cncType?.IsHowickNoLog() == true)
            {
                tabs.Add(tabAdditionalSettings);
            }

            var fileNameFiller = new FileNamingPartsFiller(_docH);

            // File naming is added only for types matching IsPinnacle, IsHowickNoLog or
            // IsArkitech. The parts are filled before the view model is created because
            // InitNamigRulesViewModel takes the filled list.
            if (cncType?.IsPinnacle() == true || cncType?.IsHowickNoLog() == true || cncType?.IsArkitech() == true)
            {
                tabs.Add(tabFileNaming);

                SAS.Model.FileNameSettings.FileNamingByParams = fileNameFiller.FillFileNamingParts(SAS.Model.FileNameSettings.FileNamingByParams);
                SAS.Model.FileNameSettings.FileNamingByParamsVM = NamingRuleByParameter.InitNamigRulesViewModel(SAS.Model.FileNameSettings.FileNamingByParams, fileNameFiller.FileNamingParams);
            }

            // The folder naming tab and its view model are set up for every CNC type, including
            // when the type is null.
            tabs.Add(tabFolderNaming);

            SAS.Model.FolderNameSettings.FileNamingByParams = fileNameFiller.FillFileNamingParts(SAS.Model.FolderNameSettings.FileNamingByParams);
            SAS.Model.FolderNameSettings.FileNamingByParamsVM = NamingRuleByParameter.InitNamigRulesViewModel(SAS.Model.FolderNameSettings.FileNamingByParams, fileNameFiller.FileNamingParams);

            // A single node holds all tabs. Its Data is the same SAS instance that backs the
            // settings tab.
            TreeViewNodeProvider settingsNodeBim360 = new TreeViewNodeProvider("Settings", tabs, "TrussMemberMark")
            {
                Data = SAS
            };

            TreeNodes.Add(settingsNodeBim360);
        }
    }
}
