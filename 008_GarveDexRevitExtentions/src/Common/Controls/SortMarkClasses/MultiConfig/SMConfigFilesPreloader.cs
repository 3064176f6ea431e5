using System.IO;
using Autodesk.Revit.DB;

namespace GarveDex.Revit.Extentions.Common.Controls.SortMarkClasses.MultiConfig
{
    /// <summary>
    /// Brings the configuration files of a category (the folder named after its built-in category) into the
    /// folder sorting and marking reads them from.
    /// </summary>
    public class SMConfigFilesPreloader
    {
        private readonly string _sourceDirectory;
        private readonly string _applicationDataDirectory;

        public SMConfigFilesPreloader(string sourceDirectory, string applicationDataDirectory)
        {
            _sourceDirectory = sourceDirectory;
            _applicationDataDirectory = applicationDataDirectory;
            DestinationDirectory = applicationDataDirectory;
        }

        public string DestinationDirectory { get; set; }

        /// <summary>
        /// Copies the category's files that the destination lacks from the source folder, and where asked from the
        /// application data folder too.
        /// </summary>
        public void LoadNeededFilesToDestination(BuiltInCategory bic, bool searchInApplicationDataDirectory)
        {
            Copy(_sourceDirectory, bic);
            if (searchInApplicationDataDirectory)
            {
                Copy(_applicationDataDirectory, bic);
            }
        }

        private void Copy(string directory, BuiltInCategory bic)
        {
            string source = string.IsNullOrEmpty(directory) ? null : Path.Combine(directory, bic.ToString());
            string destination = Path.Combine(DestinationDirectory, bic.ToString());
            if (source == null || !Directory.Exists(source) || Path.GetFullPath(source) == Path.GetFullPath(destination))
            {
                return;
            }
            Directory.CreateDirectory(destination);
            foreach (string file in Directory.GetFiles(source, "*.xml"))
            {
                string target = Path.Combine(destination, Path.GetFileName(file));
                if (!File.Exists(target))
                {
                    File.Copy(file, target);
                }
            }
        }
    }
}
