// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    /// <summary>A flat face: the point of (u, v) is Origin + u XVector + v YVector; FaceNormal points out of the solid.</summary>
    public partial class PlanarFace : Face
    {
        internal PlanarFace(XYZ origin, XYZ xVector, XYZ faceNormal)
        {
            Origin = origin;
            XVector = xVector.Normalize();
            FaceNormal = faceNormal.Normalize();
            YVector = FaceNormal.CrossProduct(XVector);
        }

        public XYZ Origin { get; }
        public XYZ XVector { get; }
        public XYZ YVector { get; }
        public XYZ FaceNormal { get; }

        private UV ToUV(XYZ point)
        {
            XYZ v = point.Subtract(Origin);
            return new UV(v.DotProduct(XVector), v.DotProduct(YVector));
        }

        /// <summary>Each edge loop as a polygon in (u, v); an edge may run either way round its loop.</summary>
        private IEnumerable<List<UV>> Polygons()
        {
            foreach (EdgeArray loop in EdgeLoops)
            {
                List<IList<XYZ>> edges = loop.Select(edge => edge.AsCurve().Tessellate()).ToList();
                var points = new List<XYZ>();
                for (int i = 0; i < edges.Count; i++)
                {
                    IList<XYZ> next = edges[(i + 1) % edges.Count];
                    IEnumerable<XYZ> edge = Touches(edges[i][edges[i].Count - 1], next) ? edges[i] : edges[i].Reverse();
                    if (i > 0 && !Touches(points[points.Count - 1], new[] { edge.First() }))
                        edge = edge.Reverse();
                    points.AddRange(edge.Skip(1));
                }
                yield return points.Select(ToUV).ToList();
            }
        }

        private static bool Touches(XYZ point, IList<XYZ> curve) =>
            point.IsAlmostEqualTo(curve[0], 1.0e-6) || point.IsAlmostEqualTo(curve[curve.Count - 1], 1.0e-6);

        /// <summary>
        /// Area is the area of the polygons through each edge's tessellation points, so a face
        /// bounded by arcs or splines gets a slightly different value from the exact area Revit
        /// computes.
        /// </summary>
        public override double Area => Math.Abs(Polygons().Sum(UVPolygon.SignedArea));

        public override XYZ Evaluate(UV point) => Origin.Add(XVector.Multiply(point.U)).Add(YVector.Multiply(point.V));

        public override XYZ ComputeNormal(UV point) => FaceNormal;

        public override IntersectionResult Project(XYZ point)
        {
            UV uv = ToUV(point);
            if (!IsInside(uv))
                return null;
            XYZ foot = Evaluate(uv);
            return new IntersectionResult { XYZPoint = foot, UVPoint = uv, Distance = foot.DistanceTo(point) };
        }

        public override BoundingBoxUV GetBoundingBox()
        {
            List<UV> points = Polygons().SelectMany(p => p).ToList();
            return new BoundingBoxUV(points.Min(p => p.U), points.Min(p => p.V), points.Max(p => p.U), points.Max(p => p.V));
        }

        /// <summary>Lines only: Subset when the line lies in the face, Overlap with the crossing point, else Disjoint.</summary>
        public override SetComparisonResult Intersect(Curve curve, out IntersectionResultArray results)
        {
            results = null;
            if (!(curve is Line line))
                return SetComparisonResult.Disjoint;
            double along = line.Direction.DotProduct(FaceNormal);
            double height = line.Origin.Subtract(Origin).DotProduct(FaceNormal);
            if (Math.Abs(along) < XYZ.Tolerance)
            {
                if (Math.Abs(height) > XYZ.Tolerance || !line.IsBound)
                    return SetComparisonResult.Disjoint;
                bool start = IsInside(ToUV(line.GetEndPoint(0))), end = IsInside(ToUV(line.GetEndPoint(1)));
                return start && end ? SetComparisonResult.Subset : start || end ? SetComparisonResult.Overlap : SetComparisonResult.Disjoint;
            }
            double parameter = -height / along;
            if (line.IsBound && !line.IsWithin(parameter))
                return SetComparisonResult.Disjoint;
            XYZ point = line.Evaluate(parameter, false);
            UV uv = ToUV(point);
            if (!IsInside(uv))
                return SetComparisonResult.Disjoint;
            results = new IntersectionResultArray();
            results.Append(new IntersectionResult { XYZPoint = point, UVPoint = uv, Parameter = parameter });
            return SetComparisonResult.Overlap;
        }

        /// <summary>Inside the outer loop and outside the holes (even-odd rule), the boundary included.</summary>
        internal bool IsInside(UV uv)
        {
            // This inside test uses the same tessellated polygons, so a point between a curved
            // edge and its chords can land on the wrong side, whereas Revit tests against the
            // exact edges.
            List<List<UV>> polygons = Polygons().ToList();
            return polygons.Any(p => UVPolygon.OnBoundary(p, uv)) || polygons.Count(p => UVPolygon.Contains(p, uv)) % 2 == 1;
        }
    }
}
