using Autodesk.Revit.DB;
using GarveDex.GeometryAnalyzer.Enums;
using GarveDex.GeometryAnalyzer.Models;

namespace GarveDex.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;

/// <summary>
/// What every machining holds: the cut it was found in, its kind and side, where it starts and how far that is
/// from the element's start, and its angle.
/// </summary>
public abstract class CutBase : ICut
{
    protected CutBase()
    {
    }

    protected CutBase(CutInfo cut)
    {
        CutData = cut;
        Type = cut?.Type ?? CutType.None;
        Position = cut?.Position ?? CutPosition.None;
    }

    public CutInfo CutData { get; set; }

    public CutType Type { get; set; }

    public CutPosition Position { get; set; }

    public XYZ InsertionPoint { get; set; }

    public double DistanceFromStart1 { get; set; }

    public double Angle { get; set; }
}
