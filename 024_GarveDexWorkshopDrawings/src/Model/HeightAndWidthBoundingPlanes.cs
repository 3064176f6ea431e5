/*
 * Holds a height pair and a width pair of bounding planes and uses them to extend curves, clip
 * lines and pull a FourBoundingPlanes inside them. Each method picks the pair that matters and
 * hands the geometry to TwoBoundingPlanes. Exceptions are caught and turned into a fallback
 * result.
 */
using Autodesk.Revit.DB;
using GarveDex.Geometry;
using GarveDex.Utilities;
using System.Linq;

namespace GarveDex.WorkshopDrawings.Model
{
    public class HeightAndWidthBoundingPlanes
    {
        public TwoBoundingPlanes Height;
        public TwoBoundingPlanes Width;

        public HeightAndWidthBoundingPlanes(TwoBoundingPlanes height, TwoBoundingPlanes width)
        {
            Height = height;
            Width = width;
        }

        /// <summary>
        /// The pair is chosen by comparing the curve direction with the first plane's normal, in
        /// either sense. A curve parallel to neither pair, or any exception, returns the input
        /// curve unchanged.
        /// </summary>
        public Curve LengthenCurveEndPointToBound(Curve curve, int endPoint)
        {
            try
            {
                //determening which direction to lengthen according to vector of curve
                XYZ vecOfCurve = VectorUtils.GetVectorOfCurve(curve);

                if (VectorUtils.IsVectorsEqualAnySide(vecOfCurve, Height.Plane1.Normal))
                {
                    return Height.LengthenCurveEndPointToBound(curve, endPoint);
                }
                else if (VectorUtils.IsVectorsEqualAnySide(vecOfCurve, Width.Plane1.Normal))
                {
                    return Width.LengthenCurveEndPointToBound(curve, endPoint);
                }
            }
            catch { }
            return curve;     
        }

        /// <summary>
        /// Mutates bounds: Left and Right are checked against the width pair, and Bottom and Top
        /// against the height pair. A null bounds is ignored.
        /// </summary>
        public void Crop(FourBoundingPlanes bounds)
        {
            if (bounds != null)
            {
                bounds.Left = TakeCropBoundIfPlaneNotInsideCrop(Width, bounds.Left);
                bounds.Right = TakeCropBoundIfPlaneNotInsideCrop(Width, bounds.Right);

                bounds.Bottom = TakeCropBoundIfPlaneNotInsideCrop(Height, bounds.Bottom);
                bounds.Top = TakeCropBoundIfPlaneNotInsideCrop(Height, bounds.Top);
            }
        }

        /// <summary>
        /// A plane whose origin falls outside the crop pair is rebuilt with its own normal on the
        /// projection of its origin onto the nearer crop plane. A plane already inside is returned
        /// as is.
        /// </summary>
        private Plane TakeCropBoundIfPlaneNotInsideCrop(TwoBoundingPlanes cropPlanes, Plane plane)
        {
            if (!cropPlanes.IsPointBetweenBounds(plane?.Origin, true))
            {
                var origin = cropPlanes.ProjectOnCloserPlane(plane.Origin);
                return Plane.CreateByNormalAndOrigin(plane.Normal, origin);
            }

            return plane;
        }

        /// <summary>
        /// Collects the line's intersections with all four planes and keeps, on each side of the
        /// line's midpoint, the nearest one strictly beyond it. For example, a line from x=2 to x=4
        /// meets width planes at x=0 and x=10 and has midpoint 3. Signed distances are 3 and -7
        /// backwards and -3 and 7 forwards, so the result runs from 0 to 10. Fewer than two
        /// intersections, or an exception, gives null.
        /// </summary>
        public Line ClipExtendToBounds(Line line)
        {
            try
            {
                var intersectionsOfLineWithBounds = Width.GetIntersections(line, false);
                intersectionsOfLineWithBounds.AddRange(Height.GetIntersections(line, false));

                if (intersectionsOfLineWithBounds.Count > 1)
                {
                    var originalVec = VectorUtils.GetVectorOfCurve(line);
                    var originalMid = line.GetMiddlePointOfCurve();

                    var leftPointOfCurve = intersectionsOfLineWithBounds
                            .Select(i => new { Intersection = i, DistanceFromCenter = PointUtils.GetDistanceInVerctorWithSign(originalMid, i, originalVec.Negate()) })
                            .Where(x => DoubleUtilities.IsMoreThenZero(x.DistanceFromCenter))
                            .OrderBy(x => x.DistanceFromCenter)
                            ?.FirstOrDefault()?.Intersection;

                    var rightPointOfCurve = intersectionsOfLineWithBounds
                            .Select(i => new { Intersection = i, DistanceFromCenter = PointUtils.GetDistanceInVerctorWithSign(originalMid, i, originalVec) })
                            .Where(x => DoubleUtilities.IsMoreThenZero(x.DistanceFromCenter))
                            .OrderBy(x => x.DistanceFromCenter)
                            ?.FirstOrDefault()?.Intersection;

                    return LineUtils.NewLineBound(leftPointOfCurve, rightPointOfCurve);
                }
            }
            catch  { }
            return null;
        }
    }
}
