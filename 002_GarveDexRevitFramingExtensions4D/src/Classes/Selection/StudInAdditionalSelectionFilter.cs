using System;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;
using GarveDex.Geometry;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Selection
{
    /// <summary>
    /// Allows what the stud filter allows where it lies as an additional element of the given kind does in its frame
    /// (a horizontal one across the frame's studs, a support stud along them: the frame's bottom-to-top vector).
    /// </summary>
    public class StudInAdditionalSelectionFilter : ISelectionFilter
    {
        private readonly ISelectionFilter _studFilter;
        private readonly bool _anyType;
        private readonly AdditionalElementType _elementType;
        private readonly bool _inFrameOnly;

        /// <param name="anyType">Elements of any kind are allowed.</param>
        /// <param name="inFrameOnly">Only an element of a frame stored on its host is allowed.</param>
        public StudInAdditionalSelectionFilter(ISelectionFilter studFilter, bool anyType, AdditionalElementType elementType, bool inFrameOnly)
        {
            _studFilter = studFilter;
            _anyType = anyType;
            _elementType = elementType;
            _inFrameOnly = inFrameOnly;
        }

        public bool AllowElement(Element elem)
        {
            if (!_studFilter.AllowElement(elem))
                return false;
            var frame = ExtractFrameRelatedDataFromElement.GetFrameFromStud(elem);
            if (_inFrameOnly && frame == null)
                return false;
            if (_anyType)
                return true;
            var line = elem.GetLocationCurveCurve() as Line;
            var up = (frame?.CommonWallFrameInfo?.FrameV ?? frame?.FramingHost?.Fv)?.BottomToTop;
            if (line == null || up == null)
                return false;
            var isAcross = Math.Abs(line.Direction.DotProduct(up)) < 1e-6;
            return _elementType == AdditionalElementType.Horizontal ? isAcross : !isAcross;
        }

        public bool AllowReference(Reference reference, XYZ position)
        {
            return _studFilter.AllowReference(reference, position);
        }
    }
}
