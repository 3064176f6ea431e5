using GarveDex.Repository.Configuration;
using GarveDex.Revit.FramingExtensions4D.Classes.Dimensions.SmartDimensionsIntegration;
using GarveDex.Utilities.AppDomainUtils;
using GarveDex.Utilities.SerializationUtils;
using System;
using System.ComponentModel;
using System.IO;

namespace GarveDex.Revit.FramingExtensions4D.Forms.SmartAssemblies.DimensioningConfig
{
    /// <summary>
    /// A smart assemblies dimensioning configuration, kept as an XML file in the dimensioning configuration folder.
    /// </summary>
    public class SmartAssembliesSettingsVM : INotifyPropertyChanged, IXmlConfiguration, IXmlConfigurationWithPersistance<SmartAssembliesSettingsVM>
    {
        public string GUID { get; set; } = Guid.NewGuid().ToString();
        public string ConfigurationName { get; set; } = "";
        public SmartDimensionsSettings SmartDimensionSettings { get; set; } = new();

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Writes this configuration into the dimensioning configuration folder, under the name given or, when it
        /// is blank, under ConfigurationName.
        /// </summary>
        public bool Persist(string name = "")
        {
            try
            {
                string path = GLOBAL_PARAMETERS.GetDimensioningConfigPath();
                Directory.CreateDirectory(path);
                ApplicationData.SerializeXmlWithPath(this, Path.Combine(path, $"{(string.IsNullOrWhiteSpace(name) ? ConfigurationName : name)}.xml"));
            }
            catch
            {
                return false;
            }

            return true;
        }

        public SmartAssembliesSettingsVM GetCopy()
        {
            return this.CloneObjectByXmlSerialization();
        }
    }
}
