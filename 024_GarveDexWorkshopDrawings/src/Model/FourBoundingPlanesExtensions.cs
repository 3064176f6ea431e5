/*
 * Turns a point list into paired height and width bounding planes through the two extreme points
 * along each direction.
 */
using Autodesk.Revit.DB;
using System.Collections.Generic;
using GarveDex.Geometry;

namespace GarveDex.WorkshopDrawings.Model
{
    public static class FourBoundingPlanesExtensions
    {
        /// <summary>
        /// Unlike FourBoundingPlanes, both planes of a pair here share the same normal,
        /// heightDirection or widthDirection. The list is sorted in place twice and ends ordered by
        /// widthDirection. Any exception yields null.
        /// </summary>
        public static HeightAndWidthBoundingPlanes GetFromPointsByDirection(this List<XYZ> points, XYZ heightDirection, XYZ widthDirection)
        {
            try
            {
                SixBoundingPlanes.GetMostDistinctPoints(points, heightDirection, out XYZ tPlaneHeightPoint, out XYZ bPlaneHeightPoint);
                TwoBoundingPlanes heightPlanes = new TwoBoundingPlanes(Plane.CreateByNormalAndOrigin(heightDirection,tPlaneHeightPoint),
                                                                       Plane.CreateByNormalAndOrigin(heightDirection,bPlaneHeightPoint));

                SixBoundingPlanes.GetMostDistinctPoints(points, widthDirection, out XYZ rPlaneWidthPoint, out XYZ lPlaneWidthPoint);
                TwoBoundingPlanes widthPlanes = new TwoBoundingPlanes(Plane.CreateByNormalAndOrigin(widthDirection,rPlaneWidthPoint),
                                                             Plane.CreateByNormalAndOrigin(widthDirection,lPlaneWidthPoint));

                return new HeightAndWidthBoundingPlanes(heightPlanes, widthPlanes);
            }
            catch { }
            return null;
        }
    }
}
