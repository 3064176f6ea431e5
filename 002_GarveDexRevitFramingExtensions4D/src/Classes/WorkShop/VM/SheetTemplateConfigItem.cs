using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Autodesk.Revit.DB;

namespace GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.VM
{
    /// <summary>
    /// The sheets of the document that serve as templates for the sheets of an assembly.
    /// </summary>
    public class SheetTemplateConfigItem
    {
        public long SheetTemplateID { get; set; } = -1L;

        [XmlIgnore]
        public List<ElementAndIdAndName> AllTemplates { get; set; } = new List<ElementAndIdAndName>();

        /// <summary>
        /// Reads the sheets of the document, by number, after a "no template" entry when asked.
        /// </summary>
        public void Init(Document doc, bool addNoTemplate)
        {
            AllTemplates = new FilteredElementCollector(doc).OfClass(typeof(ViewSheet)).Cast<ViewSheet>()
                .Where(x => !x.IsTemplate)
                .Select(x => new ElementAndIdAndName(x))
                .OrderBy(x => x.Number)
                .ToList();
            if (addNoTemplate)
            {
                AllTemplates.Insert(0, new ElementAndIdAndName(null, ElementId.InvalidElementId, Ac.Mui.Localization.GetString("globalCaptionNoTemplate", "-- No Template --")));
            }
        }

        public static SheetTemplateConfigItem GetConfig(Document doc)
        {
            SheetTemplateConfigItem config = new SheetTemplateConfigItem();
            config.Init(doc, true);
            return config;
        }
    }
}
