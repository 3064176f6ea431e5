using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.VM;

namespace GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.SmartViews
{
    /// <summary>
    /// The view family type chosen for one assembly view. Only Id is written to XML; the element id
    /// and the list of choices are set again from the document after loading.
    /// </summary>
    public class ViewTypeConfigItem
    {
        private Document _doc;

        public ViewTypeConfigItem()
        {
        }

        public ViewTypeConfigItem(ElementId elementId)
        {
            RevitElementId = elementId;
        }

        public long Id { get; set; } = -1L;

        [XmlIgnore]
        public ElementId RevitElementId
        {
            get { return new ElementId(Id); }
            set { Id = (value ?? ElementId.InvalidElementId).Value; }
        }

        [XmlIgnore]
        public List<ElementAndIdAndName> AllTemplates { get; set; }

        public void InitDocument(Document doc)
        {
            _doc = doc;
        }

        public Document GetDocument()
        {
            return _doc;
        }

        /// <summary>
        /// Sets the choices; a chosen type that is not among them falls back to the first choice.
        /// </summary>
        public void SetTemplates(List<ElementAndIdAndName> allTemplates, Document doc)
        {
            _doc = doc;
            AllTemplates = allTemplates;
            if (allTemplates != null && allTemplates.Count > 0 && allTemplates.All(x => x.ElementID != RevitElementId))
            {
                RevitElementId = allTemplates[0].ElementID;
            }
        }

        /// <summary>
        /// The view family types of the project, by name. The smart templates are the project's own
        /// view family types, so both callers read the same list.
        /// </summary>
        public static List<ElementAndIdAndName> GetAllTemplatesInProject(Document doc, bool useSmartTemplates)
        {
            return new FilteredElementCollector(doc).OfClass(typeof(ViewFamilyType)).Cast<ViewFamilyType>()
                .Select(x => new ElementAndIdAndName(x, x.Id, x.Name))
                .OrderBy(x => x.Name)
                .ToList();
        }

        /// <summary>
        /// Gives the view the chosen type when it is a type of the view's document and differs
        /// from the view's own.
        /// </summary>
        public void ApplyTo(View view)
        {
            if (view != null && Id != -1L && view.Document.GetElement(RevitElementId) is ViewFamilyType && view.GetTypeId() != RevitElementId)
            {
                view.ChangeTypeId(RevitElementId);
            }
        }
    }
}
