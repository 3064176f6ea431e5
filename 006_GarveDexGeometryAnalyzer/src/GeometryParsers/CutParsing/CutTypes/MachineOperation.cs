using GarveDex.Geometry;
using GarveDex.GeometryAnalyzer.Enums;
using GarveDex.GeometryAnalyzer.Models;

namespace GarveDex.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;

/// <summary>
/// A cut along a side: the side of the face it starts from, its depth, distances and order.
/// </summary>
public class MachineOperation : CutBase
{
    public MachineOperation(CutInfo cut) : base(cut)
    {
    }

    public PositionSide CutFaceSide { get; set; }

    public double DepthV { get; set; }

    public double CrossMeas1 { get; set; }

    public double CrossMeas2 { get; set; }

    public int Order { get; set; }

    public double DistanceFromEnd1 { get; set; }
}
