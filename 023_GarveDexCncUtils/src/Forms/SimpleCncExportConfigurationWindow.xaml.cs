/*
 * Window for editing a Revit document's simple CNC export configuration. The document constructor
 * opens the stored configuration, fills the parameter choices from project information and warns
 * when there are none. It then makes the configuration the DataContext that the XAML binds to.
 * Save writes the configuration back and closes the window only when both required parameters are
 * chosen.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using GarveDex.CncUtils.Model;
using GarveDex.DataAnalytics.GoogleAnalytics;
using GarveDex.ElementExtentions.StorageClasses.CNC.DataClasses;
using GarveDex.ElementUtils;
using GarveDex.Revit.Extentions;
using GarveDex.Utilities;
using GarveDex.Utilities.AppDomainUtils;
using Autodesk.Revit.DB;
using Ac.Mui;
using Localization = Ac.Mui.Localization;

namespace GarveDex.CncUtils.Forms
{
    /// <summary>
    /// Interaction logic for SimpleCncExportConfigurationWindow.xaml
    /// </summary>
    public partial class SimpleCncExportConfigurationWindow : Window
    {

        public SimpleCncExportConfigurationWindow()
        {
            InitializeComponent();

            Title = Localization.GetString("cConfigureExportParameters");
        }

        public SimpleCncExportConfigurationWindow(Document doc)
            : this()
        {
            SimpleCncExportConfiguration config = SimpleCncExportConfiguration.Open(doc, true);

            config.FillAvailableParametersFromProjectInfo(doc);
            // This is only a warning; the window still opens with the empty parameter list.
            if (CollectionUtils.IsNullOrEmptyIList(config.AvailableParameters))
                GarveDex.Revit.Extentions.Utilities.MessageBoxUtilities.ShowMessage1(Localization.GetString("messageProjectInformationNoParameters"), System.Windows.Forms.MessageBoxIcon.Warning, true, false);

            DataContext = config;

            AttachGATrackingToWindow();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            
        }

        private void buttonSave_Click(object sender, RoutedEventArgs e)
        {
            SimpleCncExportConfiguration config = DataContext as SimpleCncExportConfiguration;

            // Requires both the project name parameter and the object number parameter. Otherwise
            // nothing is saved, and the window stays open after an information message.
            if (config != null && (config.ProjectNameParameter != null) && (config.ObjectNumberParameter != null))
            {
                config.Save();
                Close();
            }
            else
            {
                MessageBox.Show(Ac.Mui.Localization.GetString("messagePleaseSelectParametersGeneral"), Title,
                   MessageBoxButton.OK, MessageBoxImage.Information);
            }
            
        }

        private void buttonClose_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Input filter for numeric text boxes. Handled is set when the typed text contains any
        /// non-digit, which blocks that input; for example "12" passes and "1a" is rejected.
        /// </summary>
        private void NumberValidationTextBox(object sender, TextCompositionEventArgs e)
        {
            try
            {
                Regex regex = new Regex("[^0-9]+");
                e.Handled = regex.IsMatch(e.Text);
            }
            catch (Exception)
            {
                e.Handled = false;
            }
        }

        private void AttachGATrackingToWindow()
        {
            try
            {
                // Any exception from tracking is caught and dropped, so it does not stop the
                // window from opening.
                Ga4TrackerHelper.AttachGATrakcingToWindow(this, false);
            }
            catch (Exception)
            {
            }
        }
    }
}
