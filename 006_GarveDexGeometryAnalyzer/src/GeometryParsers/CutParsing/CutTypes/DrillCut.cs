using Autodesk.Revit.DB;

namespace GarveDex.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;

/// <summary>
/// A round hole or opening: its centre on the side it is drilled from, its distances from the measuring planes,
/// its depth and size.
/// </summary>
public class DrillCut : CutBase
{
    public Plane CutPositionPlane { get; set; }

    public Plane crossMeasPlane1 { get; set; }

    public Plane crossMeasPlane2 { get; set; }

    public double CrossMeas1 { get; set; }

    public double CrossMeas1Op { get; set; }

    public double CrossMeas2 { get; set; }

    public double Depth { get; set; }

    public XYZ DepthPoint { get; set; }

    public double Radius { get; set; }

    public double Diameter { get; set; }
}
