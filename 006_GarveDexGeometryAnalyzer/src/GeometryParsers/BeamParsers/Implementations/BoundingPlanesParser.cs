using System.Collections.Generic;
using GarveDex.GeometryAnalyzer.Models;
using GarveDex.GeometryAnalyzer.Utils;
using GarveDex.GeometryAnalyzer.ValueObjects;

namespace GarveDex.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations;

/// <summary>
/// The bounding planes of an element from its faces, in its directions.
/// </summary>
public class BoundingPlanesParser
{
    public BoundingPlanes Parse(PositionVectors pv, List<FaceInfo> faces)
    {
        return faces.CreateBoundingPlanes(pv);
    }
}
