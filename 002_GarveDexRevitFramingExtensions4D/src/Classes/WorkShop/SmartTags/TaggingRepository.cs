using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.VM;

namespace GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.SmartTags
{
    /// <summary>
    /// The tagging configurations, one XML file each in the smart tags folder of the workshop settings.
    /// </summary>
    public static class TaggingRepository
    {
        public static string GetPath()
        {
            return Path.Combine(GLOBAL_PARAMETERS.GetRootFolderOfWorkshopAndDimensioning(), "SmartTags", GLOBAL_PARAMETERS.CONF_PREFIX);
        }

        /// <summary>
        /// The tagging configurations by Guid and name, read from the files without their rules, after the
        /// "none" choice (Guid "-1"). A file that does not read is passed over.
        /// </summary>
        public static List<GuidAndName> GetAllTaggingConfigs()
        {
            var configurations = new List<GuidAndName> { new GuidAndName("-1", Ac.Mui.Localization.GetString("cNone")) };
            if (!Directory.Exists(GetPath()))
            {
                return configurations;
            }

            foreach (var file in Directory.GetFiles(GetPath(), "*.xml").OrderBy(f => f))
            {
                try
                {
                    XElement root = XDocument.Load(file).Root;
                    configurations.Add(new GuidAndName((string)root?.Element("ID"), (string)root?.Element("Name")));
                }
                catch
                {
                }
            }

            return configurations;
        }
    }
}
