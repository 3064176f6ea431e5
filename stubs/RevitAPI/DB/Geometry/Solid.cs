// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    /// <summary>A closed volume bounded by faces. The stand-in's solids are extrusions of closed profiles (GeometryCreationUtilities).</summary>
    public class Solid : GeometryObject
    {
        private readonly Plane _plane;
        private readonly List<List<UV>> _profile;
        private readonly XYZ _direction;
        private readonly double _distance;

        /// <summary>The profile as polygons in the coordinates of plane, swept by distance along direction (direction . plane normal > 0).</summary>
        internal Solid(Plane plane, List<List<UV>> profile, XYZ direction, double distance)
        {
            _plane = plane;
            _profile = profile;
            _direction = direction;
            _distance = distance;
            double area = Math.Abs(profile.Sum(UVPolygon.SignedArea));
            Volume = area * distance * direction.DotProduct(plane.Normal);
        }

        public FaceArray Faces { get; } = new FaceArray();
        public EdgeArray Edges { get; } = new EdgeArray();
        public double Volume { get; }

        /// <summary>The two caps and the sides swept by each edge of the profile.</summary>
        public double SurfaceArea =>
            2 * Math.Abs(_profile.Sum(UVPolygon.SignedArea))
            + _profile.Sum(p => p.Select((uv, i) => At(p[(i + 1) % p.Count], 0).Subtract(At(uv, 0)).CrossProduct(_direction).GetLength() * _distance).Sum());

        private XYZ At(UV uv, double along) =>
            _plane.Origin.Add(_plane.XVec.Multiply(uv.U)).Add(_plane.YVec.Multiply(uv.V)).Add(_direction.Multiply(along));

        public XYZ ComputeCentroid()
        {
            double area = 0, u = 0, v = 0;
            foreach (List<UV> polygon in _profile)
                for (int i = 0; i < polygon.Count; i++)
                {
                    UV a = polygon[i], b = polygon[(i + 1) % polygon.Count];
                    double cross = a.CrossProduct(b);
                    area += cross / 2;
                    u += (a.U + b.U) * cross / 6;
                    v += (a.V + b.V) * cross / 6;
                }
            return At(new UV(u / area, v / area), _distance / 2);
        }

        public BoundingBoxXYZ GetBoundingBox()
        {
            List<XYZ> corners = _profile.SelectMany(p => p).SelectMany(uv => new[] { At(uv, 0), At(uv, _distance) }).ToList();
            return new BoundingBoxXYZ
            {
                Min = new XYZ(corners.Min(p => p.X), corners.Min(p => p.Y), corners.Min(p => p.Z)),
                Max = new XYZ(corners.Max(p => p.X), corners.Max(p => p.Y), corners.Max(p => p.Z)),
            };
        }

        /// <summary>Inside or on the boundary.</summary>
        internal bool Contains(XYZ point)
        {
            XYZ fromOrigin = point.Subtract(_plane.Origin);
            double along = fromOrigin.DotProduct(_plane.Normal) / _direction.DotProduct(_plane.Normal);
            if (along < -1.0e-6 || along > _distance + 1.0e-6)
                return false;
            XYZ foot = fromOrigin.Subtract(_direction.Multiply(along));
            var uv = new UV(foot.DotProduct(_plane.XVec), foot.DotProduct(_plane.YVec));
            return _profile.Any(p => UVPolygon.OnBoundary(p, uv)) || _profile.Count(p => UVPolygon.Contains(p, uv)) % 2 == 1;
        }

        /// <summary>Lines only: the pieces of the line inside (or outside) the solid; other curves give no pieces.</summary>
        public SolidCurveIntersection IntersectWithCurve(Curve curve, SolidCurveIntersectionOptions options)
        {
            var result = new SolidCurveIntersection();
            if (!(curve is Line line))
                return result;
            // the line changes side only where it crosses the plane of a cap or of a side
            var planes = new List<(XYZ Point, XYZ Normal)> { (At(UV.Zero, 0), _plane.Normal), (At(UV.Zero, _distance), _plane.Normal) };
            foreach (List<UV> polygon in _profile)
                for (int i = 0; i < polygon.Count; i++)
                    planes.Add((At(polygon[i], 0), At(polygon[(i + 1) % polygon.Count], 0).Subtract(At(polygon[i], 0)).CrossProduct(_direction)));
            var cuts = new List<double>();
            foreach (var (point, normal) in planes)
            {
                double speed = line.Direction.DotProduct(normal);
                if (Math.Abs(speed) > XYZ.Tolerance)
                    cuts.Add(point.Subtract(line.Origin).DotProduct(normal) / speed);
            }
            if (line.IsBound)
                cuts = cuts.Where(line.IsWithin).Concat(new[] { line.GetEndParameter(0), line.GetEndParameter(1) }).ToList();
            cuts = cuts.OrderBy(t => t).ToList();
            bool inside = options?.ResultType != SolidCurveIntersectionMode.CurveSegmentsOutside;
            var pieces = new List<(double Start, double End)>();
            for (int i = 0; i + 1 < cuts.Count; i++)
            {
                if (cuts[i + 1] - cuts[i] < XYZ.Tolerance || Contains(line.Evaluate((cuts[i] + cuts[i + 1]) / 2, false)) != inside)
                    continue;
                if (pieces.Count > 0 && Math.Abs(pieces[pieces.Count - 1].End - cuts[i]) < XYZ.Tolerance)
                    pieces[pieces.Count - 1] = (pieces[pieces.Count - 1].Start, cuts[i + 1]);
                else
                    pieces.Add((cuts[i], cuts[i + 1]));
            }
            foreach (var (start, end) in pieces.Where(p => p.End - p.Start >= Line.ShortCurveTolerance))
                result.Segments.Add(Line.CreateBound(line.Evaluate(start, false), line.Evaluate(end, false)));
            return result;
        }

        /// <summary>The same extrusion moved by the transform: its first face's loops (the profile) swept along the moved direction.</summary>
        internal Solid Transformed(Transform transform) =>
            GeometryCreationUtilities.CreateExtrusionGeometry(
                Faces[0].EdgeLoops.Select(loop => CurveLoop.Create(loop.Select(edge => edge.AsCurve().CreateTransformed(transform)).ToList())).ToList(),
                transform.OfVector(_direction), _distance);
    }
}
