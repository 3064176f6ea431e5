using System.IO;
using GarveDex.Utilities.AppDomainUtils;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Mark.Numbering
{
    /// <summary>
    /// Where the numbering setup configurations are kept: a folder of the tool's application data.
    /// </summary>
    public static class NumberingSetupRepository
    {
        public static string GetPathToConfigs(bool createIfMissing)
        {
            var path = Path.Combine(ApplicationData.GetApplicationDataAndToolFolder(), "Numbering Setup Configurations");
            if (createIfMissing && !Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
            return path;
        }
    }
}
