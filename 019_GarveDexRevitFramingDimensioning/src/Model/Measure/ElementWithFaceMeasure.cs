using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using GarveDex.Geometry;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Factories.Helpers;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Base;

namespace GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Measure
{
    /// <summary>
    /// An element measured at its faces in a view: each planar face that shows as a line in the view (its normal
    /// across the view direction) gives its reference at its origin; the element's extents are those of the faces'
    /// points along the view's right and up directions.
    /// </summary>
    public class ElementWithFaceMeasure : ElementMeasureBase
    {
        private readonly List<KeyValuePair<XYZ, Reference>> _references;

        public ElementWithFaceMeasure(ElementOrLinkedElement element, IEnumerable<FaceAndTransfom> faces, View view) : base(element)
        {
            Transform link = element.GetLinkedTransform();
            List<FaceAndTransfom> visible = faces.Where(f => f.Face is PlanarFace && f.Face.Reference != null).ToList();
            _references = visible
                .Where(f => !link.Multiply(f.T ?? Transform.Identity).OfVector(((PlanarFace)f.Face).FaceNormal).IsVectorsEqualAnySide(view.ViewDirection))
                .Select(f => new KeyValuePair<XYZ, Reference>(link.Multiply(f.T ?? Transform.Identity).OfPoint(((PlanarFace)f.Face).Origin), f.Face.Reference))
                .ToList();
            List<XYZ> points = visible.SelectMany(f => f.Face.EdgeLoops.Cast<EdgeArray>().SelectMany(l => l.Cast<Edge>())
                    .Select(e => link.Multiply(f.T ?? Transform.Identity).OfPoint(e.Evaluate(0))))
                .ToList();
            if (points.Count > 1)
            {
                LengthCurve = Extent(points, view.RightDirection);
                WidthCurve = Extent(points, view.UpDirection);
            }
        }

        public override IEnumerable<KeyValuePair<XYZ, Reference>> GetAllReferences() => _references;

        private static Line Extent(List<XYZ> points, XYZ direction)
        {
            XYZ first = points.OrderBy(p => p.DotProduct(direction)).First();
            XYZ last = points.OrderByDescending(p => p.DotProduct(direction)).First();
            double length = (last - first).DotProduct(direction);
            return length > 1e-9 ? Line.CreateBound(first, first + direction * length) : null;
        }
    }
}
