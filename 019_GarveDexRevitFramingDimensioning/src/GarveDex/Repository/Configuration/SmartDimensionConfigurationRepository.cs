using System.IO;
using Autodesk.Revit.DB;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using GarveDex.Revit.FramingDimensioning.DataAccess.ConfigurationRepositories;

namespace GarveDex.Repository.Configuration
{
    /// <summary>
    /// The smart dimensions configurations of a folder.
    /// </summary>
    public class SmartDimensionConfigurationRepository : ConfigurationFileRepository<MeasureConfiguration>
    {
        /// <param name="doc">The document the configurations dimension.</param>
        public SmartDimensionConfigurationRepository(string path, Document doc) : base(path)
        {
        }

        /// <summary>
        /// The repository of the folder, which is created where it does not exist yet.
        /// </summary>
        public static SmartDimensionConfigurationRepository GetRepository(Document doc, string path)
        {
            Directory.CreateDirectory(path);
            return new SmartDimensionConfigurationRepository(path, doc);
        }
    }
}
