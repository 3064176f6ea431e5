using System.Collections.Generic;
using Autodesk.Revit.DB;
using GarveDex.GeometryAnalyzer.Models;

namespace GarveDex.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;

/// <summary>
/// A pocket cut into a side: its size, depth, bevel, contour on the side's plane and the planes it is measured
/// from.
/// </summary>
public class HousingCut : CutBase
{
    public HousingCut(CutInfo cut) : base(cut)
    {
    }

    public double Bevel { get; set; }

    public double CutDepth { get; set; }

    public double CutLenght { get; set; }

    public double CutWidth { get; set; }

    public Plane ReferenceSide_X { get; set; }

    public Plane ReferenceSide_Y { get; set; }

    public double DistanceFromReferenceSide { get; set; }

    public List<Curve> HousingContour { get; private set; } = new();

    public void SetHousingContourOnCutPositionPlane(List<Curve> contour)
    {
        HousingContour = contour;
    }
}
