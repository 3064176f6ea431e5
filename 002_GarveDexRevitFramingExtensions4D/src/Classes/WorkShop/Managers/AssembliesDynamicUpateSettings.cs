using GarveDex.Utilities.AppDomainUtils;

namespace GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.Managers
{
    /// <summary>
    /// Whether smart assemblies are updated as their elements change, kept as an XML file in the tool's folder.
    /// </summary>
    public class AssembliesDynamicUpateSettings
    {
        private const string FileName = "AssembliesDynamicUpateSettings.xml";

        public bool EnableDynamicUpdate { get; set; }

        /// <summary>
        /// The saved settings, or new ones (dynamic update off) when none were saved.
        /// </summary>
        public static AssembliesDynamicUpateSettings Get()
        {
            return ApplicationData.DeserializeXml(typeof(AssembliesDynamicUpateSettings), FileName) as AssembliesDynamicUpateSettings
                   ?? new AssembliesDynamicUpateSettings();
        }

        public void Persist()
        {
            ApplicationData.SerializeXml(this, FileName);
        }
    }
}
