using System.Linq;
using Autodesk.Revit.DB;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.DTOs;

namespace GarveDex.Revit.FramingDimensioning.BusinessLogic.Factories.Helpers
{
    /// <summary>
    /// An element to measure in a view of a document: one of the document's own, or one of a linked model, which the
    /// link instance's transform places in the document.
    /// </summary>
    public class ElementOrLinkedElement
    {
        private readonly RevitLinkInstance _link;

        /// <param name="element">The element, of the document or of a model linked into it.</param>
        /// <param name="document">The document whose view measures it.</param>
        public ElementOrLinkedElement(Element element, Document document)
        {
            Instance = element;
            if (element?.Document != null && document != null && !ReferenceEquals(element.Document, document))
            {
                _link = new FilteredElementCollector(document).OfClass(typeof(RevitLinkInstance)).Cast<RevitLinkInstance>()
                    .FirstOrDefault(l => ReferenceEquals(l.GetLinkDocument(), element.Document));
            }
        }

        public Element Instance { get; }

        public bool IsLinked => _link != null;

        /// <summary>Where the link places the element in the document; the identity for an element of the document.</summary>
        public Transform GetLinkedTransform() => _link?.GetTransform() ?? Transform.Identity;

        /// <summary>The element's id and the path of the document that holds it.</summary>
        public ElementInDocument GetElementAndDocument() =>
            new ElementInDocument { ElementId = Instance.Id.Value, DocumentPathName = Instance.Document?.PathName };
    }
}
