/*
 * Holds a text box's corner points in model space together with the view frame they belong to, and
 * tests two boxes for overlap in that frame. Each test maps both point sets through this box's
 * view-to-XY transform. It stores the resulting axis-aligned outlines in the Outline property of
 * both objects and compares them. The gap is taken from the Y extents of those outlines.
 */
using System.Collections.Generic;
using System.Linq;
using GarveDex.Geometry;
using GarveDex.GeometryAnalyzer.ValueObjects;
using GarveDex.Utilities;
using GarveDex.Utilities.GenericUtils;
using Autodesk.Revit.DB;

namespace GarveDex.WorkshopDrawings.Dimensioning.Text {
    public class PointsAndTransform {
        public List<XYZ> Points { get; set; }
        public Transform T { get; set; }
        public FrameVectorBase FvInModel { get; set; }
        public Outline Outline { get; set; }

        public PointsAndTransform(List<XYZ> points, FrameVectorBase fvInModel) {
            Points = points;
            FvInModel = fvInModel;
        }

        /// <summary>
        /// Recomputed on every call from FvInModel's LeftToRight and BottomToTop vectors, so
        /// FvInModel must be set.
        /// </summary>
        public Transform GetTransform() {
            return TransformUtils.GetTransformToXYPlane(FvInModel.LeftToRight,
                                                        FvInModel.BottomToTop, null);
        }

        public List<XYZ> GetTransformedPoints(Transform t) {
            return Points.Select(t.OfPoint).ToList();
        }

        /// <summary>
        /// Passes tolerance 0 instead of the other overload's default and discards the distance.
        /// </summary>
        public bool IsIntersecting(PointsAndTransform other) {
            double dist;
            return IsIntersecting(other, out dist, 0);
        }

        /// <summary>
        /// Overwrites Outline on both this box and other as a side effect. The distance is the
        /// smallest absolute difference between this outline's min or max Y and other's: Y 0..1
        /// against 0.8..1.6 gives 0.8, 1.6, 0.2 and 0.6, so 0.2.
        /// </summary>
        public bool IsIntersecting(PointsAndTransform other, out double distance, double tolerance = -0.00001) {
            Transform t = GetTransform();

            var points = GetTransformedPoints(t);
            Outline = new Outline(points.GetXYZMinFromMany(), points.GetXYZMaxFromMany());

            points = other.GetTransformedPoints(t);
            other.Outline = new Outline(points.GetXYZMinFromMany(), points.GetXYZMaxFromMany());

            var res = Outline.Intersects(other.Outline, tolerance);
            distance = DoubleUtilities.GetMin(new[] {
                                            System.Math.Abs(Outline.MinimumPoint.Y - other.Outline.MinimumPoint.Y),
                                            System.Math.Abs(Outline.MinimumPoint.Y - other.Outline.MaximumPoint.Y),
                                            System.Math.Abs(Outline.MaximumPoint.Y - other.Outline.MinimumPoint.Y),
                                            System.Math.Abs(Outline.MaximumPoint.Y - other.Outline.MaximumPoint.Y)
                                        });
            return res;
        }

        /// <summary>
        /// Computes the same Y distance as IsIntersecting and refreshes both Outline properties,
        /// but returns only the distance.
        /// </summary>
        public double GetDistance(PointsAndTransform other) {
            Transform t = GetTransform();

            var points = GetTransformedPoints(t);
            Outline = new Outline(points.ToArray().GetXYZMinFromMany(), points.ToArray().GetXYZMaxFromMany());

            points = other.GetTransformedPoints(t);
            other.Outline = new Outline(points.ToArray().GetXYZMinFromMany(), points.ToArray().GetXYZMaxFromMany());

            Outline.Intersects(other.Outline, 0);
            return DoubleUtilities.GetMin(new[] {
                                        System.Math.Abs(Outline.MinimumPoint.Y - other.Outline.MinimumPoint.Y),
                                        System.Math.Abs(Outline.MinimumPoint.Y - other.Outline.MaximumPoint.Y),
                                        System.Math.Abs(Outline.MaximumPoint.Y - other.Outline.MinimumPoint.Y),
                                        System.Math.Abs(Outline.MaximumPoint.Y - other.Outline.MaximumPoint.Y)
                                    });
        }
    }
}
