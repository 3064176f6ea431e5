/*
 * Narrows a stud filter to elements that belong to at least one of the given frames; references
 * pass wherever the stud filter lets them.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Selection
{
    /// <summary>
    /// Allows what the stud filter allows where it belongs to one of the given frames.
    /// </summary>
    public class StudInNeededFramesSelectionFilter : ISelectionFilter
    {
        private readonly List<TotalFrame> _frames;
        private readonly ISelectionFilter _studFilter;

        public StudInNeededFramesSelectionFilter(List<TotalFrame> frames, ISelectionFilter studFilter)
        {
            _frames = frames;
            _studFilter = studFilter;
        }

        public bool AllowElement(Element elem)
        {
            // The stud filter runs first, so IsFrameOf is asked only of elements it allows; an
            // empty frame list rejects every element.
            return _studFilter.AllowElement(elem) && _frames.Any(f => f.IsFrameOf(elem));
        }

        public bool AllowReference(Reference reference, XYZ position)
        {
            return _studFilter.AllowReference(reference, position);
        }
    }
}
