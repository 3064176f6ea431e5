using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using GarveDex.Utilities.AppDomainUtils;

namespace GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.VM
{
    /// <summary>
    /// The schedule used as template for the schedules of an assembly, kept in a settings file.
    /// </summary>
    public class ScheduleTemplateConfigItem
    {
        public long ScheduleTemplateID { get; set; } = -1L;

        [XmlIgnore]
        public List<ElementAndIdAndName> AllTemplates { get; set; }

        /// <summary>
        /// The schedules of the document that are no view templates, by name.
        /// </summary>
        public static List<ElementAndIdAndName> GetAllTemplatesInProject(Document doc, bool addNoTemplate)
        {
            List<ElementAndIdAndName> templates = new FilteredElementCollector(doc).OfClass(typeof(ViewSchedule)).Cast<ViewSchedule>()
                .Where(x => !x.IsTemplate)
                .Select(x => new ElementAndIdAndName(x))
                .OrderBy(x => x.Name)
                .ToList();
            if (addNoTemplate)
            {
                templates.Insert(0, new ElementAndIdAndName(null, ElementId.InvalidElementId, Ac.Mui.Localization.GetString("globalCaptionNoTemplate", "-- No Template --")));
            }
            return templates;
        }

        /// <summary>
        /// The template stored in the settings file of that name, or an empty one, with the
        /// document's schedules as choices.
        /// </summary>
        public static ScheduleTemplateConfigItem GetConfig(Document doc, string fileName)
        {
            ScheduleTemplateConfigItem config = ApplicationData.DeserializeXml(typeof(ScheduleTemplateConfigItem), fileName, true) as ScheduleTemplateConfigItem ?? new ScheduleTemplateConfigItem();
            config.AllTemplates = GetAllTemplatesInProject(doc, true);
            return config;
        }
    }
}
