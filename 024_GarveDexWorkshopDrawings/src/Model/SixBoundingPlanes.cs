/*
 * Extends the four-plane section with Start and End planes along a depth vector, making a
 * six-sided box around elements, an assembly or a point set. Elements or an assembly are reduced
 * to a point list, which CreateFromPoints bounds using GetMostDistinctPoints on each axis. The
 * instance methods pair opposite planes, measure the box, list corners on a chosen plane and
 * extrude those corners into a Solid.
 */
using Autodesk.Revit.DB;
using GarveDex.ElementUtils;
using System.Collections.Generic;
using System.Linq;
using GarveDex.Geometry.Extensions;
using GarveDex.Geometry;

namespace GarveDex.WorkshopDrawings.Model
{
    public class SixBoundingPlanes : FourBoundingPlanes
    {
        public Plane Start { get; set; }
        public Plane End { get; set; }

        public SixBoundingPlanes(Plane top, Plane bottom, Plane left, Plane right, Plane start, Plane end) : base(top, bottom, left, right)
        {
            Start = start;
            End = end;
        }
        
        /// <summary>
        /// Yields only the pairs whose two planes are both set, in the order height, length, depth,
        /// so callers may get fewer than three.
        /// </summary>
        public IEnumerable<TwoBoundingPlanes> GetPlanePairs()
        {
            if (Top != null && Bottom != null)
            {
                yield return GetHeightBounds();
            }
            if (Left != null && Right != null)
            {
                yield return GetLengthBounds();
            }
            if (Start != null && End != null)
            {
                yield return GetDepthBounds();
            }
        }

        /// <summary>
        /// The order is Top, Bottom, Left, Right, Start, End, and unset planes are included as
        /// null.
        /// </summary>
        public List<Plane> GetAllPlanes()
        {
            return new List<Plane> { Top, Bottom, Left, Right, Start, End };
        }

        /// <summary>
        /// The assembly transform supplies the three axes: bottom-to-top as up, left-to-right as
        /// right, and its normal as depth.
        /// </summary>
        public static SixBoundingPlanes GetBoundingPlanesOfAssemblie(AssemblyInstance assemblie)
        {
            var vectors = GarveDex.GeometryAnalyzer.ValueObjects.FrameVectorBase.FromTransform(assemblie.GetTransform(), false);
            return GetBoundingPlanesOfElements(assemblie.GetAllAssemblyElements(), vectors.BottomToTop, vectors.LeftToRight, vectors.Normal);
        }

        public static SixBoundingPlanes GetBoundingPlanesOfElements(List<Element> elements, XYZ upVector, XYZ rightVector, XYZ backToFront)
        {
            List<XYZ> allGeometryPoints = ElementUtils.GeometryUtils.ElementGeometryBoundaryUtils.GetAllPointsInGeometry(elements);
            return CreateFromPoints(upVector, rightVector, backToFront, allGeometryPoints);
        }

        /// <summary>
        /// The shared point list is re-sorted for each axis and ends ordered by backToFront. Start
        /// passes through the last depth point with normal backToFront, and End passes through the
        /// first with the normal reversed, matching how Top and Bottom are placed.
        /// </summary>
        public static SixBoundingPlanes CreateFromPoints(XYZ upVector, XYZ rightVector, XYZ backToFront, List<XYZ> allGeometryPoints)
        {
            GetMostDistinctPoints(allGeometryPoints, upVector, out XYZ positiveUp, out XYZ negetiveUp);
            GetMostDistinctPoints(allGeometryPoints, rightVector, out XYZ positiveRight, out XYZ negetiveRight);
            GetMostDistinctPoints(allGeometryPoints, backToFront, out XYZ positiveDepth, out XYZ negetiveDepth);

            return new SixBoundingPlanes
                (
                   Plane.CreateByNormalAndOrigin(upVector, negetiveUp),
                   Plane.CreateByNormalAndOrigin(upVector.Negate(), positiveUp),
                   Plane.CreateByNormalAndOrigin(rightVector.Negate(), positiveRight),
                   Plane.CreateByNormalAndOrigin(rightVector, negetiveRight),
                   Plane.CreateByNormalAndOrigin(backToFront, negetiveDepth),
                   Plane.CreateByNormalAndOrigin(backToFront.Negate(), positiveDepth)
                );
        }

        /// <summary>
        /// Sorts the list in place with a direction comparer and returns its first and last
        /// entries. A null or empty list gives two nulls.
        /// </summary>
        public static void GetMostDistinctPoints(List<XYZ> allGeometryPoints, XYZ measureVector, out XYZ p1, out XYZ p2)
        {
            allGeometryPoints?.Sort(new Geometry.Comparers.XYZ_ByDirectionComparer(measureVector, false));
            p1 = allGeometryPoints?.FirstOrDefault();
            p2 = allGeometryPoints?.LastOrDefault();
        }

        public TwoBoundingPlanes GetDepthBounds()
        {
            return new TwoBoundingPlanes(Start, End);
        }

        /// <summary>
        /// Length is measured from Left to Right, height from Bottom to Top and depth from Start to
        /// End.
        /// </summary>
        public ThreeDimensions GetDimensions()
        {
            return new ThreeDimensions(
                GetLengthBounds().GetDistanceBetweenPlanes(),
                GetHeightBounds().GetDistanceBetweenPlanes(),
                GetDepthBounds().GetDistanceBetweenPlanes()
                );
        }

        public IEnumerable<XYZ> GetCornerPoints()
        {
            return GetCornerPoints(GetDepthBounds().GetMidPlane());
        }

        /// <summary>
        /// Corners on Start come in the order left-top, left-bottom, right-top, right-bottom, so
        /// linking 0, 1, 3, 2 and back to 0 walks the rectangle's edge without crossing it. The
        /// loop is extruded along End's normal by the Start-to-End distance. Fewer than four
        /// corners makes the indexing throw, and any exception leaves null.
        /// </summary>
        public Solid GetSolid()
        {
            Solid solid = null;
            try
            {
                var points = GetCornerPoints(Start).ToList();
                if (points != null)
                {
                    var curveList = new List<Curve> {
                        points[0].NewLine(points[1], true),
                        points[1].NewLine(points[3], true),
                        points[3].NewLine(points[2], true),
                        points[2].NewLine(points[0], true),
                    };

                    var cloed = CurveLoop.Create(curveList);
                    solid = GeometryCreationUtilities.CreateExtrusionGeometry(new List<CurveLoop>() { cloed }, End.Normal, Start.DistanceTo(End));
                }
            }
            catch (System.Exception) { }

            return solid;
        }

        /// <summary>
        /// Extrudes toward the plane whose normal is opposite the loop's plane normal, by the
        /// distance between the two planes. If that lookup fails, the Right normal and the
        /// Left-to-Right distance are used.
        /// </summary>
        private (XYZ dir, double depth) DefineExtrusionDirAndDepthForSolid(CurveLoop curveLoop)
        {
            try
            {
                Plane cPlane = curveLoop.GetPlane();

                Plane endPlane = GetPlaneByNormal(cPlane.Normal.Negate());
                return (endPlane.Normal, cPlane.DistanceTo(endPlane));
            }
            catch (System.Exception) { }

            return (Right.Normal, Left.DistanceTo(Right));
        }

        /// <summary>
        /// Returns the first plane in GetAllPlanes order with a matching normal, or null when none
        /// matches.
        /// </summary>
        private Plane GetPlaneByNormal(XYZ normal)
        {
            return GetAllPlanes().Find((p) => p.Normal.AreEqual(normal));
        }

        public override void Draw(Document doc)
        {
            base.Draw(doc);

            DrawUtils.DrawPlane(doc, Start);
            DrawUtils.DrawPlane(doc, End);
        }
    }
}
