/*
 * Measures a solid by its front face. The face is picked from all of the solid's faces using the
 * frame normal or its negation, and its points are collected. The extreme points along the frame's
 * LeftToRight and BottomToTop vectors then give the length and the width.
 */
using GarveDex.ElementUtils.GeometryUtils;
using GarveDex.ElementUtils.PartUtilities;
using GarveDex.Geometry;
using GarveDex.Revit.FramingExtensions4D.Classes.Profile;
using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.Linq;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Utils;

public class SolidAreaUtils
{
    /// <summary>
    /// Length is the distance between the leftmost and rightmost points along LeftToRight, and
    /// width is the distance between the bottom and top points along BottomToTop. Both stay 0 for a
    /// solid with no faces.
    /// </summary>
    public static void GetSolidLengthAndWidth(Solid solid, FrameVectors frameVectors, out double length, out double width, bool isFrontFaceNegate = false)
    {
        width = 0.0;
        length = 0.0;
        if (solid.Faces.Size != 0)
        {
            var frontFacePoints = ElementGeometryBoundaryUtils.GetAllPointsInGeometry(GetSolidFrontFace(solid, frameVectors, isFrontFaceNegate));
            MostDistantPointsInView pts = ElementGeometryBoundaryUtils.GetMostDistantPoints(frontFacePoints, frameVectors.LeftToRight, frameVectors.BottomToTop);
            width = pts.Bottom.GetDistance(pts.Top, frameVectors.BottomToTop, 0.0);
            length = pts.Left.GetDistance(pts.Right, frameVectors.LeftToRight, 0.0);
        }
    }

    /// <summary>
    /// Same measurement as GetSolidLengthAndWidth, but it also returns the chosen face, which stays
    /// null when the solid has no faces.
    /// </summary>
    public static void GetSolidFrontFaceAndLengthAndWidth(Solid solid, FrameVectors frameVectors, out PlanarFace frontFace, out double length, out double width, bool isFrontFaceNegate = false)
    {
        width = 0.0;
        length = 0.0;
        frontFace = null;
        if (solid.Faces.Size != 0)
        {
            frontFace = GetSolidFrontFace(solid, frameVectors, isFrontFaceNegate);
            var frontFacePoints = ElementGeometryBoundaryUtils.GetAllPointsInGeometry(frontFace);
            MostDistantPointsInView pts = ElementGeometryBoundaryUtils.GetMostDistantPoints(frontFacePoints, frameVectors.LeftToRight, frameVectors.BottomToTop);
            width = pts.Bottom.GetDistance(pts.Top, frameVectors.BottomToTop, 0.0);
            length = pts.Left.GetDistance(pts.Right, frameVectors.LeftToRight, 0.0);
        }
    }

    /// <summary>
    /// Setting isFrontFaceNegate passes the reversed frame normal to GetPartFrontFace instead of
    /// the normal itself.
    /// </summary>
    public static PlanarFace GetSolidFrontFace(Solid solid, FrameVectors frameVectors, bool isFrontFaceNegate = false)
    {
        List<Face> fcs = new List<Face>();
        fcs.AddRange(solid.Faces.Cast<Face>());
        return isFrontFaceNegate ? fcs.GetPartFrontFace(frameVectors.Normal.Negate()) : fcs.GetPartFrontFace(frameVectors.Normal);
    }
}
