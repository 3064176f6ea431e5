/*
 * Collects the non-type elements of the current view, each wrapped against the view's document.
 * Where asked, it adds every non-type element of each linked model whose link instance the view
 * shows.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using GarveDex.Common.ValueProviders.Interfaces;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Factories.Helpers;

namespace GarveDex.Revit.FramingDimensioning.Common.Selectors
{
    /// <summary>
    /// The elements the view shows, with those of the models linked into it where asked.
    /// </summary>
    public class ElementsSelectorFromView
    {
        private readonly IProvider<View> _viewProvider;

        public ElementsSelectorFromView(IProvider<View> viewProvider)
        {
            _viewProvider = viewProvider;
        }

        public IEnumerable<ElementOrLinkedElement> Provide(bool includeLinkedModels)
        {
            View view = _viewProvider.Provide();
            Document doc = view.Document;
            var elements = new FilteredElementCollector(doc, view.Id).WhereElementIsNotElementType().ToElements()
                .Select(e => new ElementOrLinkedElement(e, doc)).ToList();
            if (includeLinkedModels)
            {
                // The link list is built first because adding to elements while enumerating it
                // would throw.
                foreach (var link in elements.Select(e => e.Instance).OfType<RevitLinkInstance>().ToList())
                {
                    Document linked = link.GetLinkDocument();
                    // A link whose document is not loaded gives null and is skipped.
                    if (linked != null)
                    {
                        // The linked model is collected whole, not by the view. Wrapping each
                        // element against the host document lets it find its link instance and
                        // transform.
                        elements.AddRange(new FilteredElementCollector(linked).WhereElementIsNotElementType().ToElements()
                            .Select(e => new ElementOrLinkedElement(e, doc)));
                    }
                }
            }
            return elements;
        }
    }
}
