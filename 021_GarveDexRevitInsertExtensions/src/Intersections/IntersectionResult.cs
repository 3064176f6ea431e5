using GarveDex.Revit.InsertExtensions.Insertion;
using Autodesk.Revit.DB;
using GarveDex.Revit.InsertExtensions.Model.DTOs;

namespace GarveDex.Revit.InsertExtensions.Intersections;

/// <summary>
/// A detail found where a host meets an element around it, with the line its row is laid along.
/// </summary>
public class IntersectionResult
{
    public IntersectionResult(PointDetailInsertion insertion, Line layoutLine)
    {
        Insertion = insertion;
        LayoutLine = layoutLine;
    }

    public PointDetailInsertion Insertion { get; }

    public Line LayoutLine { get; }
}
