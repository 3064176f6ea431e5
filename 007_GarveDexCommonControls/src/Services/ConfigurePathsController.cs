using System.IO;
using System.Windows.Forms;
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using GarveDex.Utilities.AppDomainUtils;

namespace GarveDex.CommonControls.Services
{
    /// <summary>
    /// The folder a tool keeps its configurations in: the one the user chose, kept in a settings file, else a folder
    /// of the tool's application data.
    /// </summary>
    public class ConfigurePathsController
    {
        public const string SettingsFileName = "ConfigurationsPathSettings.xml";

        public const string DefaultFolderName = "Configurations";

        public static ConfigurePathsController Create()
        {
            return new ConfigurePathsController();
        }

        public string GetActiveLocation()
        {
            return GetGetActiveLocationFromCustomUserSettingsFile(ApplicationData.GetFileName(SettingsFileName, false), DefaultFolderName, null);
        }

        /// <summary>
        /// Asks for the configurations folder, from the active one, and names the chosen one in the settings file;
        /// false where the dialog is cancelled.
        /// </summary>
        public bool PromptToSetActiveLocation()
        {
            using (var dialog = new FolderBrowserDialog { SelectedPath = GetActiveLocation() })
            {
                if (dialog.ShowDialog() != DialogResult.OK)
                    return false;
                using (var stream = File.Create(ApplicationData.GetFileName(SettingsFileName, false)))
                {
                    new XmlSerializer(typeof(string)).Serialize(stream, dialog.SelectedPath);
                }
                return true;
            }
        }

        /// <summary>
        /// The folder the settings file names (a relative one from the document's folder) where it exists, else the
        /// default folder in the tool's application data, created where missing.
        /// </summary>
        public static string GetGetActiveLocationFromCustomUserSettingsFile(string fileLocation, string defaultFolderName, Document doc)
        {
            string path = null;
            if (File.Exists(fileLocation))
            {
                try
                {
                    using (var stream = File.OpenRead(fileLocation))
                    {
                        path = new XmlSerializer(typeof(string)).Deserialize(stream) as string;
                    }
                }
                catch (System.InvalidOperationException)
                {
                }
                if (!string.IsNullOrWhiteSpace(path) && !Path.IsPathRooted(path) && !string.IsNullOrEmpty(doc?.PathName))
                {
                    path = Path.Combine(Path.GetDirectoryName(doc.PathName), path);
                }
            }
            return !string.IsNullOrWhiteSpace(path) && Directory.Exists(path)
                ? path
                : ApplicationData.GetFolderInApplicationDataAndToolFolder(defaultFolderName);
        }
    }
}
