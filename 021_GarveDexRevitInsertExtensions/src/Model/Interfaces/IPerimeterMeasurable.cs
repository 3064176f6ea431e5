using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace GarveDex.Revit.InsertExtensions.Model.Interfaces;

/// <summary>
/// A host whose outline (a floor's, a roof's) details can be laid along.
/// </summary>
public interface IPerimeterMeasurable
{
    IEnumerable<Line> GetPerimeterLines();
}
