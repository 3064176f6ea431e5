using Autodesk.Revit.DB;
using GarveDex.Geometry;
using GarveDex.Geometry.DataClasses;

namespace GarveDex.GeometryAnalyzer.Models;

/// <summary>
/// A point of a parsed element a dimension can reach, with its reference and where it lies: an end of an edge of
/// a face (with the face and edge), or a reference inside the solid (with the direction it is measured in).
/// </summary>
public class PointAndReferenceEdgeFaceInfo
{
    public ReferenceLocation ReferenceType { get; set; }

    public PointAndReference PointReference { get; set; }

    public FaceInfo FI { get; set; }

    public Edge E { get; set; }

    public Reference R { get; set; }

    public XYZ Dir { get; set; }
}
