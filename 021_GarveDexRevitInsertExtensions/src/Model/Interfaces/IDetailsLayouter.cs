using GarveDex.Revit.InsertExtensions.Insertion;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using GarveDex.Revit.InsertExtensions.Model.DTOs;
using Location = GarveDex.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop.Location;

namespace GarveDex.Revit.InsertExtensions.Model.Interfaces;

/// <summary>
/// Finds where the details of a rule go on a host: points, or lines for line-based details.
/// </summary>
public interface IDetailsLayouter
{
    IEnumerable<PointDetailInsertion> LayoutPoints(Line layoutLine, Line arrayLine);

    IEnumerable<PointDetailInsertion> LayoutPointsOnFace(Line locationLine, Line arrayLine, Location searchingDirection);

    IEnumerable<Line> LayoutLines(Line layoutLine, Line arrayLine);
}
