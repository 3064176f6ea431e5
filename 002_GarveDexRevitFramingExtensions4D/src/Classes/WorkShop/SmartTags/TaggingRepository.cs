using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Autodesk.Revit.DB;
using GarveDex.Revit.FramingDimensioning.DataAccess.ConfigurationRepositories;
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
        /// The tagging configurations of the folder, read and saved whole.
        /// </summary>
        public static ConfigurationFileRepository<TaggingConfiguration> GetRepository()
        {
            return new ConfigurationFileRepository<TaggingConfiguration>(GetPath());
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

        /// <summary>
        /// The tag types of the open document a rule can tag the category's elements with, by unique id and
        /// "family: type" name. Every tag category's types are offered, as a multi-category tag tags any category.
        /// </summary>
        public static List<GuidAndName> GetTagTypes(long category)
        {
            return TypesOfOpenDocument<FamilySymbol>(s => s.Category != null && s.Category.IsTagCategory);
        }

        /// <summary>
        /// The multi-rebar annotation types of the open document.
        /// </summary>
        public static List<GuidAndName> GetMultiRebarAnnotationTypes()
        {
            return TypesOfOpenDocument<MultiReferenceAnnotationType>(t => true);
        }

        private static List<GuidAndName> TypesOfOpenDocument<T>(System.Func<T, bool> filter) where T : ElementType
        {
            Document doc = GLOBAL_SETTINGS.DocumentStatic;
            if (doc == null)
            {
                return new List<GuidAndName>();
            }

            return new FilteredElementCollector(doc).OfClass(typeof(T)).Cast<T>().Where(filter)
                .Select(t => new GuidAndName(t.UniqueId, t.FamilyName + ": " + t.Name))
                .OrderBy(t => t.Name)
                .ToList();
        }
    }
}
