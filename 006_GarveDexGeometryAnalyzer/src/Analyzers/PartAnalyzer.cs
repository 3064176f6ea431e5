using System.Collections.Generic;
using Autodesk.Revit.DB;
using GarveDex.ElementUtils.PartUtilities;
using GarveDex.Geometry;
using GarveDex.GeometryAnalyzer.ValueObjects;

namespace GarveDex.GeometryAnalyzer.Analyzers;

public static class PartAnalyzer
{
    /// <summary>
    /// The outer loop of the part's face that looks along the frame's normal; its holes are given out.
    /// </summary>
    public static List<Curve> GetPartProfile(Part part, FrameVectorBase frameVectors, out List<List<Curve>> innerLoops)
    {
        var faces = FaceUtils.GetFacesAll(part, out var transform);
        var frontFace = PartUtilities.GetPartFrontFace(faces, transform, frameVectors.Normal);
        innerLoops = BaseProfileManager.GetInnerLoopsFromFace(frontFace, out var outerLoop);
        return outerLoop;
    }
}
