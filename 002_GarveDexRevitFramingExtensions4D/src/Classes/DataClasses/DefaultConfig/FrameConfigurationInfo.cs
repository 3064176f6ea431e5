using System;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.LayeredConfigs;
using GarveDex.Revit.FramingExtensions4D.Classes.Utils;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.Model;
using GarveDex.Revit.FramingExtensions4D.Forms.FramingMissingTypes;
using GarveDex.Utilities.AppDomainUtils;

namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
    /// <summary>
    /// A named framing configuration, kept as an XML file in the framing configuration folder beside a folder of
    /// its own name (for its opening configurations).
    /// </summary>
    public class FrameConfigurationInfo : DefaultFrameInfo, IXmlConfigurationBase
    {
        public string GUID { get; set; } = Guid.NewGuid().ToString();

        public string ConfigurationName { get; set; }

        public bool IsValid { get; set; } = true;

        public bool IsPedefinedConfig { get; set; }

        /// <summary>The bottom plate settings (<see cref="DefaultFrameInfo.BottomPlateSettings"/>) under the name the repository reads.</summary>
        [XmlIgnore]
        public PlateSettings DefaultBottomPlateInfo => BottomPlateSettings;

        /// <summary>The bottom pad settings (<see cref="DefaultFrameInfo.BottomPadSettings"/>) under the name the repository reads.</summary>
        [XmlIgnore]
        public PlateSettings DefaultBottomPlatePadInfo => BottomPadSettings;

        /// <summary>
        /// Writes the configuration to its file; a name given renames it first. False when it has no name or the
        /// file can't be written.
        /// </summary>
        public bool Persist(string configurationName = "")
        {
            if (!string.IsNullOrWhiteSpace(configurationName))
                ConfigurationName = configurationName;
            if (string.IsNullOrWhiteSpace(ConfigurationName))
                return false;
            try
            {
                Directory.CreateDirectory(Path.Combine(ConfigurationRepositoryPathUtils.GetPathToFramingConfigurations(), ConfigurationName));
                ApplicationData.SerializeXmlWithPath(this, GetFilePath());
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Whether the document holds every type that the configuration's sections name; the configuration is valid
        /// only then. Each type missing is logged for the missing-types report (the configuration's earlier lines go).
        /// </summary>
        public bool IsAllTypesValid(Document doc, BeamTypesCahce beamCache, BeamTypesCahce globalDetails)
        {
            var types = new CommonTypeInfoBase[]
                { DefaultCommonFramingSettings, DefaultCommonFramingSettings.HorizontalPlatesTypeInfo, DefaultVerticalStudsInfo };
            IsValid = FramingMissingTypesErrorLoger.LogMissingTypes(GUID, doc, types).Count == 0;
            return IsValid;
        }

        public void DeleteFile()
        {
            if (File.Exists(GetFilePath()))
                File.Delete(GetFilePath());
        }

        private string GetFilePath()
            => Path.Combine(ConfigurationRepositoryPathUtils.GetPathToFramingConfigurations(), ConfigurationName + ".xml");
    }
}
