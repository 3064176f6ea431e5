/*
 * Holds a named truss member mark configuration with separate roof and floor mark groups, and
 * writes itself as an XML file into the repository's configuration folder.
 */
using System.Collections.Generic;
using System.IO;

using GarveDex.Repository.Configuration;
using GarveDex.Utilities.AppDomainUtils;

namespace GarveDex.Revit.FramingExtensions4D.TrussRT.TrussMemberMark {
    public class TrussMemberMarkConfiguration : IXmlConfiguration, IXmlConfigurationWithPersistance<TrussMemberMarkConfiguration> {
        public string ConfigurationName { get; set; }
        public string GUID              { get; set; }
        public bool   IsPedefinedConfig { get; set; }

        public TrussMemberMarkGroup RoofMemberMarks { get; set; }
        public TrussMemberMarkGroup FloorMemberMarks { get; set; }

        public bool Persist(string name = "") {
            string pathToConfigs = TrussMemberMarkRepository.GetPathToConfigs();
            if (!Directory.Exists(pathToConfigs)) {
                Directory.CreateDirectory(pathToConfigs);
            }

            // A blank or whitespace name falls back to ConfigurationName, so the default
            // configuration is written to "Default Configuration.xml"; any other name chooses the
            // file name instead.
            if (string.IsNullOrWhiteSpace(name)) {
                ApplicationData.SerializeXmlWithPath(this, Path.Combine(pathToConfigs, ConfigurationName + ".xml"));
            } else {
                ApplicationData.SerializeXmlWithPath(this, Path.Combine(pathToConfigs, name + ".xml"));
            }
            // Reaching this line means serialization did not throw, so the result is always true;
            // failures surface as exceptions, not as false.
            return true;
        }
    }

    public class TrussMemberMarkGroup {
        /// <summary>
        /// Starts as an empty list, so a new group has no null parameter list unless one is
        /// assigned.
        /// </summary>
        public List<TrussMarkParametersWithFramingLayer> MemberMarkParameters { get; set; } = new List<TrussMarkParametersWithFramingLayer>();
    }
}
