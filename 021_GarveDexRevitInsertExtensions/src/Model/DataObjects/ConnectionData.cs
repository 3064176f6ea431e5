using Autodesk.Revit.DB;
using GarveDex.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;
using Location = GarveDex.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop.Location;

namespace GarveDex.Revit.InsertExtensions.Model.DataObjects;

/// <summary>
/// An element joined to a host along its side: where the join is, on which side of the host, and how the two
/// meet (end indexes of the joined lines, -1 where none).
/// </summary>
public class ConnectionData
{
    public XYZ Point { get; set; }

    public long ConnectToElementId { get; set; } = -1;

    public Location? ConnectionDirection { get; set; }

    public XYZ ConnectedElementDirectionFromConnection { get; set; }

    public int ConnectedEndIndex { get; set; } = -1;

    public int ConnectedEndIndexForWritingStartEnd { get; set; } = -1;

    public int OtherConnectedElementEndIndex { get; set; } = -1;

    public XYZ DirectionFromIntersectionToConnectedElementByMainElementVectors { get; set; }

    public ConnectionDirection ConnectionType { get; set; }
}

/// <summary>
/// An element joined to an end of a host: which end, the side the details look for their face on, and
/// the direction to the joined element.
/// </summary>
public class EndConnectionData
{
    public LayoutDirection? ConnectionEnd { get; set; }

    public XYZ SearchingDirection { get; set; }

    public long ConnectToElementId { get; set; } = -1;

    public int ConnectedEndIndex { get; set; } = -1;

    public XYZ DirectionFromIntersectionToConnectedElement { get; set; }
}

/// <summary>
/// The layout line of a rule and the line its rows are arrayed along.
/// </summary>
public class LayoutAndArrayLines
{
    public LayoutAndArrayLines(Line layoutLine, Line arrayLine)
    {
        LayoutLine = layoutLine;
        ArrayLine = arrayLine;
    }

    public Line LayoutLine { get; }

    public Line ArrayLine { get; }
}

/// <summary>
/// A connection and the lines limited to the zone it covers.
/// </summary>
public class ConnectionDataAndLines
{
    public ConnectionDataAndLines(ConnectionData connection, LayoutAndArrayLines lines)
    {
        Connection = connection;
        Lines = lines;
    }

    public ConnectionData Connection { get; }

    public LayoutAndArrayLines Lines { get; }
}
