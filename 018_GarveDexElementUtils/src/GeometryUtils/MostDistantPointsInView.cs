using Autodesk.Revit.DB;

namespace GarveDex.ElementUtils.GeometryUtils;

/// <summary>
/// The points of a set lying farthest left, right, down and up in a view's directions.
/// </summary>
public class MostDistantPointsInView
{
    public XYZ Left { get; set; }

    public XYZ Right { get; set; }

    public XYZ Bottom { get; set; }

    public XYZ Top { get; set; }
}
