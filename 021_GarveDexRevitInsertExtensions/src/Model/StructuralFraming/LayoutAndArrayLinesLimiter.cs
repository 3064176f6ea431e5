/*
 * Cuts a rule's layout or array line down to the stretch that a connected element covers along it,
 * looking the element up by the connection's id and projecting its bounding box onto the line. The
 * height and width methods give the same result: one entry per connection whose element overlaps
 * the layout line, with the array line passed through unchanged. Connections whose element is
 * missing or does not overlap are dropped. An array line can also be clipped, or turned to start
 * at its end nearer the connection point.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using GarveDex.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
using GarveDex.Revit.InsertExtensions.Model.DataObjects;

namespace GarveDex.Revit.InsertExtensions.Model.StructuralFraming;

/// <summary>
/// Limits the layout and array lines of a rule to the zone that each connected element covers along them
/// (the element's extent projected on the line).
/// </summary>
public class LayoutAndArrayLinesLimiter
{
    private readonly Document _doc;
    private readonly SDRule _rule;

    public LayoutAndArrayLinesLimiter(Document doc, SDRule rule)
    {
        _doc = doc;
        _rule = rule;
    }

    public List<ConnectionDataAndLines> LimitLayoutToConnectedHeightZone(IEnumerable<ConnectionData> connections, LayoutAndArrayLines lines)
    {
        return LimitLayoutToConnectedZone(connections, lines);
    }

    public List<ConnectionDataAndLines> LimitLayoutToConnectedWidthZone(IEnumerable<ConnectionData> connections, LayoutAndArrayLines lines)
    {
        return LimitLayoutToConnectedZone(connections, lines);
    }

    public Line LimitArrayLineToConnectedHeightZone(Line arrayLine, ConnectionData connection)
    {
        return LimitLineToElementZone(arrayLine, GetElement(connection));
    }

    /// <summary>
    /// The array line running from its end nearer to the connection.
    /// </summary>
    public Line ReverseArrayLineToBeFromConnectedElement(Line arrayLine, ConnectionData connection)
    {
        if (connection?.Point == null)
            return arrayLine;
        // Ties keep the line as given; e.g. a point 2 from the end and 5 from the start gives the
        // reversed line.
        return connection.Point.DistanceTo(arrayLine.GetEndPoint(1)) < connection.Point.DistanceTo(arrayLine.GetEndPoint(0))
            ? Line.CreateBound(arrayLine.GetEndPoint(1), arrayLine.GetEndPoint(0))
            : arrayLine;
    }

    private List<ConnectionDataAndLines> LimitLayoutToConnectedZone(IEnumerable<ConnectionData> connections, LayoutAndArrayLines lines)
    {
        var result = new List<ConnectionDataAndLines>();
        // A null list of connections gives an empty result.
        foreach (var connection in connections ?? Enumerable.Empty<ConnectionData>())
        {
            var limited = LimitLineToElementZone(lines.LayoutLine, GetElement(connection));
            if (limited != null)
            {
                result.Add(new ConnectionDataAndLines(connection, new LayoutAndArrayLines(limited, lines.ArrayLine)));
            }
        }

        return result;
    }

    private Element GetElement(ConnectionData connection)
    {
        // A null connection or an id not found gives no element, which LimitLineToElementZone
        // turns into a null line.
        return connection == null ? null : _doc?.GetElement(new ElementId(connection.ConnectToElementId));
    }

    /// <summary>
    /// The part of the line within the element's bounding box projected on it; null where they do not overlap.
    /// </summary>
    private static Line LimitLineToElementZone(Line line, Element element)
    {
        var box = element?.get_BoundingBox(null);
        if (line == null || box == null)
            return null;

        var origin = line.GetEndPoint(0);
        var direction = line.Direction;
        // The eight corners are built in the box's own coordinates and moved to the model by its
        // Transform, then each is measured as a distance from the line's start along its unit
        // direction, so a rotated box still projects correctly.
        var corners = new[]
        {
            new XYZ(box.Min.X, box.Min.Y, box.Min.Z), new XYZ(box.Max.X, box.Min.Y, box.Min.Z),
            new XYZ(box.Min.X, box.Max.Y, box.Min.Z), new XYZ(box.Max.X, box.Max.Y, box.Min.Z),
            new XYZ(box.Min.X, box.Min.Y, box.Max.Z), new XYZ(box.Max.X, box.Min.Y, box.Max.Z),
            new XYZ(box.Min.X, box.Max.Y, box.Max.Z), new XYZ(box.Max.X, box.Max.Y, box.Max.Z)
        }.Select(box.Transform.OfPoint).Select(p => (p - origin).DotProduct(direction)).ToList();

        var start = System.Math.Max(0, corners.Min());
        var end = System.Math.Min(line.Length, corners.Max());
        if (end - start < 1.0 / 256)
            return null;
        return Line.CreateBound(origin + direction * start, origin + direction * end);
    }
}
