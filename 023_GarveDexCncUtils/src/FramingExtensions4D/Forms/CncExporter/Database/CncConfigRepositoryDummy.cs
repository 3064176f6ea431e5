using System.Linq;
using GarveDex.Repository.Common;
using GarveDex.Repository.Repositories.Implementations;
using GarveDex.Revit.FramingExtensions4D.Forms.CncExporter.DataClasses;
using GarveDex.Utilities.AppDomainUtils;

namespace GarveDex.Revit.FramingExtensions4D.Forms.CncExporter.Database
{
    /// <summary>
    /// The CNC export configurations that the XML files of a folder hold (the application data folder where no
    /// folder is given); the first is the default.
    /// </summary>
    public class CncConfigRepositoryDummy : GenericRepository<CncConfig>
    {
        private readonly string _path;

        public CncConfigRepositoryDummy(string path)
            : base(false)
        {
            _path = path;
            Init();
        }

        public override string GetPath()
        {
            return string.IsNullOrWhiteSpace(_path) ? ApplicationData.GetApplicationDataAndToolFolder() : _path;
        }

        public DeserializedObjectFromFile<CncConfig> GetDefaultConfig()
        {
            return Configurations.FirstOrDefault();
        }
    }
}
