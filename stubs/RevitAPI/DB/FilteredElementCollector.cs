// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    /// <summary>Filters the elements that a document holds; each call narrows the set, enumeration runs the filters.</summary>
    public class FilteredElementCollector : IEnumerable<Element>
    {
        private readonly Document _document;
        private readonly List<Func<Element, bool>> _conditions = new List<Func<Element, bool>>();

        public FilteredElementCollector(Document document)
        {
            _document = document;
        }

        /// <summary>The elements seen in the view: those of the model and those the view owns, no element types.</summary>
        public FilteredElementCollector(Document document, ElementId viewId) : this(document)
        {
            // Revit keeps only the elements visible in the view; this stub keeps every non-type
            // element that no view owns or this view owns, ignoring hiding and crop.
            _conditions.Add(e => !(e is ElementType) && (e.OwnerViewId == ElementId.InvalidElementId || e.OwnerViewId == viewId));
        }

        /// <summary>
        /// Revit throws on an empty id collection; this stub accepts it and passes nothing.
        /// </summary>
        public FilteredElementCollector(Document document, ICollection<ElementId> elementIds) : this(document)
        {
            var ids = new HashSet<ElementId>(elementIds);
            _conditions.Add(e => ids.Contains(e.Id));
        }

        private FilteredElementCollector Where(Func<Element, bool> condition)
        {
            _conditions.Add(condition);
            return this;
        }

        public FilteredElementCollector OfClass(Type type) => Where(type.IsInstanceOfType);
        public FilteredElementCollector OfCategory(BuiltInCategory category) => Where(e => e.Category?.BuiltInCategory == category);
        public FilteredElementCollector WhereElementIsNotElementType() => Where(e => !(e is ElementType));
        public FilteredElementCollector WhereElementIsElementType() => Where(e => e is ElementType);
        public FilteredElementCollector WhereElementIsCurveDriven() => Where(e => e.Location is LocationCurve);
        public FilteredElementCollector WherePasses(ElementFilter filter) => Where(filter.PassesFilter);

        public FilteredElementCollector Excluding(ICollection<ElementId> idsToExclude)
        {
            var ids = new HashSet<ElementId>(idsToExclude);
            return Where(e => !ids.Contains(e.Id));
        }

        public IList<Element> ToElements() => this.ToList();
        public ICollection<ElementId> ToElementIds() => this.Select(e => e.Id).ToList();
        public Element FirstElement() => this.FirstOrDefault();

        public IEnumerator<Element> GetEnumerator() =>
            _document.Elements.Where(e => _conditions.All(c => c(e))).ToList().GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        public FilteredElementCollector OfCategoryId(ElementId categoryId) => Where(e => Equals(e.Category?.Id, categoryId));
    }
}
