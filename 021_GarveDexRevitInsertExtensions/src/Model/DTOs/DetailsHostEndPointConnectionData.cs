using Autodesk.Revit.DB;
using GarveDex.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;

namespace GarveDex.Revit.InsertExtensions.Model.DTOs;

/// <summary>
/// How the host of a detail is joined where the detail sits: the joined ends (-1 where none), a butt join,
/// the direction to the joined element.
/// </summary>
public class DetailsHostEndPointConnectionData
{
    public int ConnectedEndIndex { get; set; } = -1;

    public int ConnectedEndIndexForWritingStartEnd { get; set; } = -1;

    public int OtherConnectedElementEndIndex { get; set; } = -1;

    public bool IsButtJoin { get; set; }

    public XYZ DirectionFromIntersectionToConnectedElement { get; set; }

    public ConnectionDirection ConnectionType { get; set; }
}
