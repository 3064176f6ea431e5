using System.IO;
using System.Windows.Forms;
using System.Xml.Serialization;
using GarveDex.Utilities.AppDomainUtils;

namespace GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.Managers
{
    /// <summary>
    /// The Revit template file (project template) that the shop drawings are set up from: the one a settings file of
    /// the tool names.
    /// </summary>
    public static class ConfigureRevitTemplateFilesConfig
    {
        public const string SettingsFileName = "RevitTemplateFilesConfig.xml";

        /// <summary>The template file the settings name, where it exists; else null.</summary>
        public static string GetTemplateFileIfExists()
        {
            var settingsFile = ApplicationData.GetFileName(SettingsFileName, false);
            if (!File.Exists(settingsFile))
                return null;
            try
            {
                using (var stream = File.OpenRead(settingsFile))
                {
                    var path = new XmlSerializer(typeof(string)).Deserialize(stream) as string;
                    return File.Exists(path) ? path : null;
                }
            }
            catch (System.InvalidOperationException)
            {
                return null;
            }
        }

        /// <summary>
        /// Asks for the template file, from the one the settings name, and names the chosen one in the settings file;
        /// false where the dialog is cancelled.
        /// </summary>
        public static bool PromptToSetTemplateFile()
        {
            using (var dialog = new OpenFileDialog { Filter = "Revit (*.rte;*.rvt)|*.rte;*.rvt", FileName = GetTemplateFileIfExists() ?? "" })
            {
                if (dialog.ShowDialog() != DialogResult.OK)
                    return false;
                using (var stream = File.Create(ApplicationData.GetFileName(SettingsFileName, false)))
                {
                    new XmlSerializer(typeof(string)).Serialize(stream, dialog.FileName);
                }
                return true;
            }
        }
    }
}
