using System;
using System.ComponentModel;
using System.IO;
using GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.VM;
using GarveDex.Revit.FramingExtensions4D.Classes.XmlConfigurations;
using GarveDex.Utilities.AppDomainUtils;

namespace GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.Managers
{
    /// <summary>
    /// A workshop drawing configuration, kept as one XML file named after it in the workshop
    /// drawing configuration folder.
    /// </summary>
    [Serializable]
    public abstract class WorkShopmanagerBase : INotifyPropertyChanged
    {
        private string _configurationName;

        public string ConfigurationName
        {
            get { return _configurationName; }
            set
            {
                _configurationName = value;
                OnPropertyChanged(nameof(ConfigurationName));
            }
        }

        public string GUID { get; set; } = Guid.NewGuid().ToString();

        public bool IsPedefinedConfig { get; set; }

        public abstract ScheduleTemplateConfigItem ScheduleConfig { get; set; }

        public abstract MaterialTakeOffTemplateConfigItem TakeOffConfig { get; set; }

        public abstract TagTemplateConfigItem TagConfig { get; set; }

        public abstract SheetTemplateConfigItem SheetConfig { get; set; }

        /// <summary>
        /// Writes the configuration to its file; a name given renames it first. False when it
        /// has no name or the file can't be written.
        /// </summary>
        public bool Persist(string name = "")
        {
            if (!string.IsNullOrWhiteSpace(name))
            {
                ConfigurationName = name;
            }
            if (string.IsNullOrWhiteSpace(ConfigurationName))
            {
                return false;
            }
            try
            {
                string directory = GLOBAL_PARAMETERS.GetWorkshopDrawingConfigurationPath();
                Directory.CreateDirectory(directory);
                ApplicationData.SerializeXmlWithPath(this, Path.Combine(directory, ConfigurationName + ".xml"));
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// The stored configuration of that name, or null.
        /// </summary>
        public static DefaultWorkShopmanager Get(string configurationName)
        {
            return AssemblyViewConfigRepository.GetConfigByName(null, configurationName);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}
