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

        /// <summary>
        /// The numbering setup saved in the folder, else a new one.
        /// </summary>
        public static NumberingSetupConfiguration Load()
        {
            if (!(ApplicationData.DeserializeXmlFromPath(typeof(NumberingSetupConfiguration), GetSetupPath(false)) is NumberingSetupConfiguration setup))
                return new NumberingSetupConfiguration();
            // The link's list starts with one empty row, behind which the reader adds the saved ones.
            setup.LinkToSortMark.Items.RemoveRange(0, setup.LinkToSortMark.Items.Count - 1);
            return setup;
        }

        public static void Save(NumberingSetupConfiguration setup)
        {
            ApplicationData.SerializeXmlWithPath(setup, GetSetupPath(true));
        }

        private static string GetSetupPath(bool createIfMissing)
        {
            return Path.Combine(GetPathToConfigs(createIfMissing), "NumberingSetup.xml");
        }
    }
}
