/*
 * Selection filter that passes an element with a line location whose direction is parallel to none
 * of the vectors given at construction.
 */
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;
using GarveDex.Geometry;
using GarveDex.Geometry.Extensions;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Selection.Filters
{
    /// <summary>
    /// Allows an element that lies along a line parallel to none of the vectors.
    /// </summary>
    public class LocationLineNonParallelToVectorsFilter : ISelectionFilter
    {
        private readonly XYZ[] _vectors;

        public LocationLineNonParallelToVectorsFilter(params XYZ[] vectors)
        {
            _vectors = vectors;
        }

        public bool AllowElement(Element elem)
        {
            // An element without a line location gets a null vector and is rejected.
            var vector = elem.GetLocationCurveLine() == null ? null : elem.GetVectorOfElementLocationCurve();
            // Both vectors are normalized before the parallel test. With no vectors given, every
            // element that lies along a line passes.
            return vector != null && !_vectors.Any(x => x.Normalize().IsParallel(vector.Normalize()));
        }

        public bool AllowReference(Reference reference, XYZ position)
        {
            return true;
        }
    }
}
