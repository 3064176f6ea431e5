using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using GarveDex.Utilities.AppDomainUtils;

namespace GarveDex.CncUtils.Model
{
    /// <summary>
    /// Which parameters of the project information give a CNC export its project name and its object number,
    /// kept in the application data folder.
    /// </summary>
    public class SimpleCncExportConfiguration
    {
        public const string FileName = "SimpleCncExportConfiguration.xml";

        public string ProjectNameParameter { get; set; }

        public string ObjectNumberParameter { get; set; }

        [XmlIgnore]
        public List<string> AvailableParameters { get; set; } = new List<string>();

        /// <summary>
        /// The saved configuration; a new one where none is saved and a new one is asked for, else null.
        /// </summary>
        public static SimpleCncExportConfiguration Open(Document doc, bool createIfNotSaved)
        {
            var config = ApplicationData.DeserializeXml(typeof(SimpleCncExportConfiguration), FileName) as SimpleCncExportConfiguration;
            return config ?? (createIfNotSaved ? new SimpleCncExportConfiguration() : null);
        }

        /// <summary>
        /// The text parameters of the document's project information, by name.
        /// </summary>
        public void FillAvailableParametersFromProjectInfo(Document doc)
        {
            AvailableParameters = doc?.ProjectInformation?.GetOrderedParameters()
                .Where(p => p.StorageType == StorageType.String && p.Definition != null)
                .Select(p => p.Definition.Name)
                .Distinct()
                .OrderBy(x => x)
                .ToList() ?? new List<string>();
        }

        public void Save()
        {
            ApplicationData.SerializeXml(this, FileName);
        }
    }
}
