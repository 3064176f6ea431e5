using Autodesk.Revit.DB;
using GarveDex.GeometryAnalyzer.Models;

namespace GarveDex.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;

/// <summary>
/// A saw cut along the element: its saw line, length, depth and the planes it is measured from.
/// </summary>
public class LongitudinalSawingCut : CutBase
{
    public LongitudinalSawingCut(CutInfo cut) : base(cut)
    {
    }

    public double Lenght { get; set; }

    public double Depth { get; set; }

    public XYZ StartPoint { get; set; }

    public XYZ EndPoint { get; set; }

    public Curve SawLine { get; set; }

    public Plane ReferenceSide_X { get; set; }

    public Plane ReferenceSide_Y { get; set; }

    public double DistanceFromReferenceSide { get; set; }
}
