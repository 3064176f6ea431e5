/*
 * Saves CNC export destination configurations from the tree configuration window. The constructor
 * gives the base manager the repository and a factory that wraps each configuration in its
 * tree-window view model. Both save paths first copy the naming rules chosen in the UI back into
 * the current configuration. That copy runs before the base save, so the persisted file and folder
 * naming parts match what the user selected.
 */
using GarveDex.CncUtils.ExportDestination.Model;
using GarveDex.CommonControls.UI.TreeConfiguration;
using GarveDex.CommonControls.UI.TreeConfiguration.Configuration;
using GarveDex.ElementExtentions;
using GarveDex.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig.NamingRules;
using System.Windows;

namespace GarveDex.CncUtils.ExportDestination
{
    public class CncExportDestinationConfigurationManager : GenericConfigManager<CncExportDestinationConfiguration, CncExportDestinationConfigurationTreeWindowVm>
    {
        #region ws
        /// <summary>
        /// The lambda builds one view model per configuration, and every one shares the same
        /// DocumentContainer. activateConfiguration defaults to empty and is passed straight
        /// through to the base class.
        /// </summary>
        public CncExportDestinationConfigurationManager(TreeConfigMainWindow form, DocumentContainer docH, string activateConfiguration = "") :
            base(CncExportDestinationConfigurationRepository.GetRepository(), x => new CncExportDestinationConfigurationTreeWindowVm(x, docH), form, docH.CurrentProjectDocument, activateConfiguration)
        {

        }
        #endregion

        public override void btSave_Click(object sender, RoutedEventArgs e)
        {

            // Runs before the base save so that edits made in the naming view models are written
            // into the model that gets persisted.
            UpdateConfig();
            base.btSave_Click(sender, e);
        }

        public override bool SaveAndSetDefaultConfig()
        {
            UpdateConfig();
            return base.SaveAndSetDefaultConfig();
        }

        /// <summary>
        /// Rebuilds FileNamingByParams for the file settings and the folder settings from their
        /// view models. Each rebuild has its own try block, so a failure in the file naming still
        /// lets the folder naming update, and the part that failed keeps its previous value. Does
        /// nothing when there is no current configuration.
        /// </summary>
        private void UpdateConfig()
        {
            var config = GetCurentConfig();

            if (config != null)
            {
                try
                {
                    config.FileNameSettings.FileNamingByParams = NamingRuleByParameter.FillNamingPartsFromSelectedVm(config.FileNameSettings.FileNamingByParamsVM, config.FileNameSettings.FileNamingByParams);
                }
                catch
                {

                }
                try
                {
                    config.FolderNameSettings.FileNamingByParams = NamingRuleByParameter.FillNamingPartsFromSelectedVm(config.FolderNameSettings.FileNamingByParamsVM, config.FolderNameSettings.FileNamingByParams);
                }
                catch 
                {

                }
            }
        }
    }
}
