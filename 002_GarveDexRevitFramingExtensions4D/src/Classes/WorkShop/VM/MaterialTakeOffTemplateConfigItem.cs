using System.Collections.Generic;
using System.Xml.Serialization;
using Autodesk.Revit.DB;

namespace GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.VM
{
    /// <summary>
    /// The material takeoff schedule used as template for the takeoffs of an assembly.
    /// </summary>
    public class MaterialTakeOffTemplateConfigItem
    {
        [XmlIgnore]
        public List<ElementAndIdAndName> AllTemplates { get; set; }

        /// <summary>
        /// A takeoff template with the document's schedules as choices.
        /// </summary>
        public static MaterialTakeOffTemplateConfigItem GetConfig(Document doc)
        {
            return new MaterialTakeOffTemplateConfigItem { AllTemplates = ScheduleTemplateConfigItem.GetAllTemplatesInProject(doc, true) };
        }
    }
}
