/*
 * Builds and queries a box cross-section made of four planes. The static factories sort geometry
 * points along an up vector and a right vector, then place a plane through the extreme point at
 * each end. The instance methods pair the planes into height and length bounds, intersect their
 * middle planes, or project plane origins to find corner points. Top and Bottom get opposite
 * normals, as do Left and Right. The properties are settable, and
 * HeightAndWidthBoundingPlanes.Crop replaces them in place.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using GarveDex.ElementUtils;
using GarveDex.ElementUtils.GeometryUtils;
using GarveDex.Geometry;

namespace GarveDex.WorkshopDrawings.Model
{
    public class FourBoundingPlanes
    {
        public Plane Top { get; set; }
        public Plane Bottom { get; set; }
        public Plane Left { get; set; }
        public Plane Right { get; set; }

        public FourBoundingPlanes(Plane top, Plane bottom, Plane left, Plane right)
        {
            Top = top;
            Bottom = bottom;
            Left = left;
            Right = right;
        }
        public virtual void Draw(Document doc)
        {
            DrawUtils.DrawPlane(doc, Top);
            DrawUtils.DrawPlane(doc, Bottom);
            DrawUtils.DrawPlane(doc, Left);
            DrawUtils.DrawPlane(doc, Right);
        }

        /// <summary>
        /// Intersecting the plane halfway between Bottom and Top with the plane halfway between
        /// Left and Right gives the line through the centre of the section, running along the
        /// remaining direction.
        /// </summary>
        public Line GetMidLine()
        {
            Plane middleVertical = this.GetHeightBounds().GetMidPlane();
            Plane middleHorizontal = this.GetLengthBounds().GetMidPlane();

            return IntersectionUtils.PlanePlaneIntersection(middleVertical, middleHorizontal);
        }

        public static FourBoundingPlanes GetBoundingPlanesOfElements(List<Element> elements, XYZ upVector, XYZ rightVector)
        {
            List<XYZ> allGeometryPoints = ElementGeometryBoundaryUtils.GetAllPointsInGeometry(elements);
            return GetFourBoundingPlanes(upVector, rightVector, allGeometryPoints);
        }

        /// <summary>
        /// Each GetMostDistinctPoints call sorts allGeometryPoints in place, so the caller's list
        /// ends up ordered along rightVector. Top passes through the last point sorted by upVector
        /// with normal upVector, and Bottom passes through the first point with the normal
        /// reversed.
        /// </summary>
        public static FourBoundingPlanes GetFourBoundingPlanes(XYZ upVector, XYZ rightVector, List<XYZ> allGeometryPoints)
        {
            SixBoundingPlanes.GetMostDistinctPoints(allGeometryPoints, upVector, out XYZ positiveUp, out XYZ negetiveUp);
            SixBoundingPlanes.GetMostDistinctPoints(allGeometryPoints, rightVector, out XYZ positiveRight, out XYZ negetiveRight);

            return new FourBoundingPlanes(
                   Plane.CreateByNormalAndOrigin(upVector, negetiveUp),
                   Plane.CreateByNormalAndOrigin(upVector.Negate(), positiveUp),
                   Plane.CreateByNormalAndOrigin(rightVector.Negate(), positiveRight),
                   Plane.CreateByNormalAndOrigin(rightVector, negetiveRight));
        }

        public TwoBoundingPlanes GetHeightBounds()
        {
            return new TwoBoundingPlanes(Bottom, Top);
        }

        public TwoBoundingPlanes GetLengthBounds()
        {
            return new TwoBoundingPlanes(Left, Right);
        }

        /// <summary>
        /// Each corner is a Top or Bottom origin projected onto onPlane and then onto Left or
        /// Right, in the order left-top, left-bottom, right-top, right-bottom. Null projections are
        /// dropped, so fewer than four points may come back.
        /// </summary>
        public IEnumerable<XYZ> GetCornerPoints(Plane onPlane)
        {
            XYZ[] corners =
            {
                ProjectionUtils.PointProjectionOnPlane(Left,ProjectionUtils.PointProjectionOnPlane(onPlane,Top.Origin)),
                ProjectionUtils.PointProjectionOnPlane(Left,ProjectionUtils.PointProjectionOnPlane(onPlane,Bottom.Origin)),
                ProjectionUtils.PointProjectionOnPlane(Right,ProjectionUtils.PointProjectionOnPlane(onPlane,Top.Origin)),
                ProjectionUtils.PointProjectionOnPlane(Right,ProjectionUtils.PointProjectionOnPlane(onPlane,Bottom.Origin)),
            };

            return corners.Where(x => x != null);
        }
    }
}
