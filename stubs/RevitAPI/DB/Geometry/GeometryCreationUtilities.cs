// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public static partial class GeometryCreationUtilities
    {
        /// <summary>The solid swept by closed, coplanar profile loops (outer loops and holes) along extrusionDir.</summary>
        public static Solid CreateExtrusionGeometry(IList<CurveLoop> profileLoops, XYZ extrusionDir, double extrusionDist)
        {
            if (profileLoops == null || profileLoops.Count == 0 || profileLoops.Any(loop => loop.IsOpen()) || extrusionDist <= 0)
                throw new ArgumentException("The profile loops must be closed and the distance positive.");
            Plane plane = profileLoops[0].GetPlane();
            XYZ direction = extrusionDir.Normalize();
            if (Math.Abs(direction.DotProduct(plane.Normal)) < XYZ.Tolerance)
                throw new ArgumentException("The extrusion direction lies in the plane of the profile.");
            if (direction.DotProduct(plane.Normal) < 0)
                plane = Plane.CreateByOriginAndBasis(plane.Origin, plane.YVec, plane.XVec);
            List<List<UV>> profile = profileLoops.Select(loop => loop.SelectMany(c => c.Tessellate().Skip(1))
                .Select(p => new UV(p.Subtract(plane.Origin).DotProduct(plane.XVec), p.Subtract(plane.Origin).DotProduct(plane.YVec))).ToList()).ToList();

            var solid = new Solid(plane, profile, direction, extrusionDist);
            XYZ shift = direction.Multiply(extrusionDist);
            var bottom = new PlanarFace(plane.Origin, plane.XVec, plane.Normal.Negate());
            var top = new PlanarFace(plane.Origin.Add(shift), plane.XVec, plane.Normal);
            solid.Faces.Append(bottom);
            solid.Faces.Append(top);
            foreach (CurveLoop loop in profileLoops)
            {
                List<Curve> curves = loop.ToList();
                var sides = curves.Select(curve => SideFace(solid, curve, direction)).ToList();
                var bottomLoop = new EdgeArray();
                var topLoop = new EdgeArray();
                var uprights = new List<Edge>();
                for (int i = 0; i < curves.Count; i++)
                {
                    XYZ start = curves[i].GetEndPoint(0);
                    var upright = new Edge(Line.CreateBound(start, start.Add(shift)), sides[(i + curves.Count - 1) % curves.Count], sides[i]);
                    var bottomEdge = new Edge(curves[i], sides[i], bottom);
                    var topEdge = new Edge(curves[i].CreateTransformed(Transform.CreateTranslation(shift)), sides[i], top);
                    bottomLoop.Append(bottomEdge);
                    topLoop.Append(topEdge);
                    uprights.Add(upright);
                    foreach (Edge edge in new[] { bottomEdge, topEdge, upright })
                        solid.Edges.Append(edge);
                }
                bottom.EdgeLoops.Append(bottomLoop);
                top.EdgeLoops.Append(topLoop);
                for (int i = 0; i < curves.Count; i++)
                {
                    var sideLoop = new EdgeArray();
                    foreach (Edge edge in new[] { bottomLoop[i], uprights[(i + 1) % curves.Count], topLoop[i], uprights[i] })
                        sideLoop.Append(edge);
                    sides[i].EdgeLoops.Append(sideLoop);
                    solid.Faces.Append(sides[i]);
                }
            }
            return solid;
        }

        /// <summary>The face that the curve sweeps, facing out of the solid.</summary>
        private static Face SideFace(Solid solid, Curve curve, XYZ direction)
        {
            if (curve is Arc arc)
            {
                double side = solid.Contains(arc.Center.Add(direction.Multiply(1.0e-6))) ? 1 : -1;
                return new CylindricalFace(arc.Center, direction, arc.XDirection.Multiply(arc.Radius * side), arc.YDirection.Multiply(arc.Radius * side));
            }
            XYZ along = curve.GetEndPoint(1).Subtract(curve.GetEndPoint(0)).Normalize();
            XYZ normal = along.CrossProduct(direction).Normalize();
            XYZ middle = curve.Evaluate(0.5, true).Add(direction.Multiply(1.0e-6));
            if (solid.Contains(middle.Add(normal.Multiply(1.0e-4))))
                normal = normal.Negate();
            // A curve other than an arc gets a flat face through its two ends in this stub,
            // whereas Revit gives a curved side face for any curved profile edge.
            return new PlanarFace(curve.GetEndPoint(0), along, normal);
        }
    }
}
