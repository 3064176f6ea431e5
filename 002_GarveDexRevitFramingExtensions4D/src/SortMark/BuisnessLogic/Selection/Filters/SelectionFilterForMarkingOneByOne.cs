/*
 * Limits interactive picking to elements of one category that are not already in
 * AlreadySelectedGuids and that the composition filter accepts. References are always refused, so
 * only whole elements can be picked.
 */
using System.Collections.Generic;
using System.Linq;

using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;

using GarveDex.Common.Filtering.Interfaces;
using GarveDex.Utilities.Extensions;

namespace GarveDex.Revit.FramingExtensions4D.SortMark.BuisnessLogic.Selection.Filters {

    public class SelectionFilterForMarkingOneByOne : ISelectionFilter {

        /// <summary>
        /// With the default -1, no element matches until a real category id is set.
        /// </summary>
        public long CategoryId { get; set; } = -1;
        public List<string> AlreadySelectedGuids { get; set; } = new List<string>();

        private ICompositionFilter<Element> _filter;

        public SelectionFilterForMarkingOneByOne(long categoryId, ICompositionFilter<Element> filter) {
            CategoryId = categoryId;
            _filter = filter;
        }

        public bool AllowElement(Element elem) {
            try {
                // The category must exist and be valid. The UniqueId check scans the list linearly
                // on each hover. Any exception, for example from the filter, rejects the element.
                if(elem?.Category != null && elem.Category.Id != ElementId.InvalidElementId && elem.Category.Id.IntOrLong() == CategoryId 
                    && AlreadySelectedGuids.All(x => x != elem.UniqueId) && _filter.Belongs(elem)) {
                    return true;
                }
            } catch  { }
            return false;
        }

        public bool AllowReference(Reference reference, XYZ position) {
            return false;
        }
    }
}
