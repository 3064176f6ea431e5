using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using GarveDex.Geometry;
using GarveDex.Utilities;

namespace GarveDex.WorkshopDrawings.Model
{
    /// <summary>
    /// Two parallel planes that bound an element in one direction (its height, width or depth); distances are
    /// measured along the normal of Plane1.
    /// </summary>
    public class TwoBoundingPlanes
    {
        public TwoBoundingPlanes()
        {
        }

        public TwoBoundingPlanes(Plane plane1, Plane plane2)
        {
            Plane1 = plane1;
            Plane2 = plane2;
        }

        public Plane Plane1 { get; set; }

        public Plane Plane2 { get; set; }

        public bool Plane1IsBottomOfOriginal { get; set; }

        public bool Plane2IsTopOfOriginal { get; set; }

        private double DistanceFromPlane1(XYZ point) => (point - Plane1.Origin).DotProduct(Plane1.Normal);

        public double GetDistanceBetweenPlanes() => Math.Abs(DistanceFromPlane1(Plane2.Origin));

        public Plane GetMidPlane() =>
            Plane.CreateByNormalAndOrigin(Plane1.Normal, Plane1.Origin + Plane1.Normal * (DistanceFromPlane1(Plane2.Origin) / 2.0));

        /// <summary>
        /// True when the point lies between the planes (on them too when inclusive); a missing point counts as
        /// inside.
        /// </summary>
        public bool IsPointBetweenBounds(XYZ point, bool inclusive)
        {
            if (point == null)
            {
                return true;
            }

            var fromFirst = DistanceFromPlane1(point);
            var fromSecond = fromFirst - DistanceFromPlane1(Plane2.Origin);
            if (fromFirst.IsZero() || fromSecond.IsZero())
            {
                return inclusive;
            }

            return Math.Sign(fromFirst) != Math.Sign(fromSecond);
        }

        /// <summary>
        /// True when either plane of the other bounds lies within these bounds, planes included.
        /// </summary>
        public bool IsBoundsIntersectingOrEqual(TwoBoundingPlanes other) =>
            IsPointBetweenBounds(other.Plane1.Origin, true) || IsPointBetweenBounds(other.Plane2.Origin, true);

        public XYZ ProjectOnCloserPlane(XYZ point)
        {
            var fromFirst = Math.Abs(DistanceFromPlane1(point));
            var fromSecond = Math.Abs(DistanceFromPlane1(point) - DistanceFromPlane1(Plane2.Origin));
            return ProjectionUtils.PointProjectionOnPlane(fromFirst <= fromSecond ? Plane1 : Plane2, point);
        }

        /// <summary>
        /// The line across the bounds through the point, from the first plane to the second.
        /// </summary>
        public Line GetLineBetweenBounds(XYZ point)
        {
            return LineUtils.NewLineBound(ProjectionUtils.PointProjectionOnPlane(Plane1, point), ProjectionUtils.PointProjectionOnPlane(Plane2, point));
        }

        /// <summary>
        /// The points where the line, or its unbound extension when onlyWithinLine is false, crosses the planes.
        /// </summary>
        public List<XYZ> GetIntersections(Line line, bool onlyWithinLine)
        {
            var result = new List<XYZ>();
            foreach (var plane in new[] { Plane1, Plane2 })
            {
                var point = IntersectionUtils.CurvePlaneIntersection(line, plane, !onlyWithinLine);
                if (point != null)
                {
                    result.Add(point);
                }
            }

            return result;
        }

        /// <summary>
        /// Moves the given end point (0 or 1) of a line onto the bounding plane on its side; other curves are
        /// returned as they are.
        /// </summary>
        public Curve LengthenCurveEndPointToBound(Curve curve, int endPoint)
        {
            if (curve is not Line line)
            {
                return curve;
            }

            var moved = line.GetEndPoint(endPoint);
            var kept = line.GetEndPoint(1 - endPoint);
            XYZ target = null;
            foreach (var point in GetIntersections(line, false))
            {
                if ((point - kept).DotProduct(moved - kept) > 0 && (target == null || point.DistanceTo(moved) < target.DistanceTo(moved)))
                {
                    target = point;
                }
            }

            if (target == null)
            {
                return curve;
            }

            return endPoint == 0 ? LineUtils.NewLineBound(target, kept) : LineUtils.NewLineBound(kept, target);
        }
    }
}
