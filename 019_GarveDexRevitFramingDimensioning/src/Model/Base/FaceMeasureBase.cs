using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using GarveDex.Geometry;
using GarveDex.Geometry.Comparers;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Comparers.Equality;

namespace GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Base
{
    /// <summary>
    /// The measurable points of faces: each end of each edge of the faces, with the reference of the face it lies on
    /// and the edges that start or end there by their directions, and the points lying farthest left, right, down and
    /// up along the measure's horizontal and vertical directions.
    /// </summary>
    public abstract class FaceMeasureBase
    {
        private readonly XYZ _horizontalDirection;
        private readonly XYZ _verticalDirection;

        protected FaceMeasureBase(IEnumerable<FaceAndTransfom> faces, XYZ horizontalDirection, XYZ verticalDirection, View view)
        {
            _horizontalDirection = horizontalDirection;
            _verticalDirection = verticalDirection;
            View = view;
            Faces = faces.ToList();
            var pointComparer = new PointEqualityComparer();
            AllReferences = new Dictionary<XYZ, Reference>(pointComparer);
            PointEdges = new Dictionary<XYZ, IDictionary<XYZ, Edge>>(pointComparer);
            foreach (FaceAndTransfom face in Faces)
            {
                AddFace(face, pointComparer);
            }
        }

        public View View { get; }

        public IList<FaceAndTransfom> Faces { get; }

        /// <summary>Each measurable point and the reference of the (first) face it lies on.</summary>
        public IDictionary<XYZ, Reference> AllReferences { get; }

        /// <summary>At each measurable point, the edges that start or end there, by their directions (either way round).</summary>
        public IDictionary<XYZ, IDictionary<XYZ, Edge>> PointEdges { get; }

        public XYZ Left => AllReferences.Keys.OrderBy(p => p.DotProduct(_horizontalDirection)).FirstOrDefault();

        public XYZ Right => AllReferences.Keys.OrderByDescending(p => p.DotProduct(_horizontalDirection)).FirstOrDefault();

        public XYZ Bottom => AllReferences.Keys.OrderBy(p => p.DotProduct(_verticalDirection)).FirstOrDefault();

        public XYZ Top => AllReferences.Keys.OrderByDescending(p => p.DotProduct(_verticalDirection)).FirstOrDefault();

        /// <summary>The reference of the face the point lies on, or null for a point that is not measured.</summary>
        public Reference GetPointReference(XYZ point)
        {
            return point != null && AllReferences.TryGetValue(point, out Reference reference) ? reference : null;
        }

        /// <summary>The reference to measure at the point along the order direction: an edge there that runs across it and shows in the view, else the point's face.</summary>
        protected Reference GetReferenceAcross(XYZ point, XYZ orderDirection)
        {
            XYZ viewDirection = View?.ViewDirection;
            Edge edge = PointEdges.TryGetValue(point, out IDictionary<XYZ, Edge> edges)
                ? edges.Where(e => e.Value.Reference != null && !e.Key.IsVectorsEqualAnySide(orderDirection))
                    .OrderBy(e => viewDirection != null && e.Key.IsVectorsEqualAnySide(viewDirection) ? 1 : 0)
                    .Select(e => e.Value).FirstOrDefault()
                : null;
            return edge?.Reference ?? GetPointReference(point);
        }

        private void AddFace(FaceAndTransfom face, PointEqualityComparer pointComparer)
        {
            Transform transform = face.T ?? Transform.Identity;
            foreach (EdgeArray loop in face.Face.EdgeLoops)
            {
                foreach (Edge edge in loop)
                {
                    Curve curve = edge.AsCurve().CreateTransformed(transform);
                    XYZ direction = VectorUtils.GetVectorOfCurve(curve);
                    foreach (XYZ point in new[] { curve.GetEndPoint(0), curve.GetEndPoint(1) })
                    {
                        if (!AllReferences.ContainsKey(point))
                        {
                            AllReferences[point] = face.Face.Reference;
                            PointEdges[point] = new Dictionary<XYZ, Edge>(new ParallelVectorEqualityComparer(pointComparer));
                        }
                        if (!PointEdges[point].ContainsKey(direction))
                        {
                            PointEdges[point][direction] = edge;
                        }
                    }
                }
            }
        }
    }
}
