using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Autodesk.Revit.DB;

namespace GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.VM
{
    /// <summary>
    /// A tag type chosen for the views of an assembly. TagTemplateID and TagTemplateName are
    /// written to XML; the element id and the choices are set again from the document.
    /// </summary>
    public class TagTemplateConfigItem
    {
        public TagTemplateConfigItem()
        {
        }

        public TagTemplateConfigItem(ElementId tagTemplateId)
        {
            TagTemplateId = tagTemplateId;
        }

        public long TagTemplateID { get; set; } = -1L;

        public string TagTemplateName { get; set; }

        /// <summary>
        /// Whether tags are made with this template in the views.
        /// </summary>
        public bool CreateTag { get; set; }

        [XmlIgnore]
        public ElementId TagTemplateId
        {
            get { return new ElementId(TagTemplateID); }
            set { TagTemplateID = (value ?? ElementId.InvalidElementId).Value; }
        }

        [XmlIgnore]
        public List<ElementAndIdAndName> AllTemplates { get; set; }

        [XmlIgnore]
        public Document _doc { get; set; }

        [XmlIgnore]
        public AssemblyViewConfigItem MyHost { get; set; }

        /// <summary>
        /// Sets the choices. A chosen id that the document no longer holds is looked up again by
        /// its stored name, and cleared when no tag type has that name.
        /// </summary>
        public void SetAllTemplates(List<ElementAndIdAndName> allTemplates, Document doc)
        {
            _doc = doc;
            AllTemplates = allTemplates;
            if (TagTemplateID == -1L || allTemplates == null || allTemplates.Any(x => x.ElementID == TagTemplateId))
            {
                return;
            }
            ElementAndIdAndName byName = allTemplates.FirstOrDefault(x => x.ElementID != ElementId.InvalidElementId && x.Name == TagTemplateName);
            TagTemplateId = byName != null ? byName.ElementID : ElementId.InvalidElementId;
        }

        public Element GetTemplate(Document doc)
        {
            return TagTemplateID == -1L ? null : doc.GetElement(TagTemplateId);
        }

        /// <summary>
        /// The tag types (family symbols of tag categories) of the document, by name, after a
        /// "no template" entry.
        /// </summary>
        public static List<ElementAndIdAndName> GetAllTagTemplatesInDocument(Document doc)
        {
            List<ElementAndIdAndName> templates = new FilteredElementCollector(doc).OfClass(typeof(FamilySymbol))
                .Where(x => x.Category != null && x.Category.IsTagCategory)
                .Select(x => new ElementAndIdAndName(x, x.Id, x.Name))
                .OrderBy(x => x.Name)
                .ToList();
            templates.Insert(0, new ElementAndIdAndName(null, ElementId.InvalidElementId, Ac.Mui.Localization.GetString("globalCaptionNoTemplate", "-- No Template --")));
            return templates;
        }

        /// <summary>
        /// An empty tag template with the document's choices.
        /// </summary>
        public static TagTemplateConfigItem GetConfig(Document doc)
        {
            TagTemplateConfigItem config = new TagTemplateConfigItem();
            config.SetAllTemplates(GetAllTagTemplatesInDocument(doc), doc);
            return config;
        }
    }
}
