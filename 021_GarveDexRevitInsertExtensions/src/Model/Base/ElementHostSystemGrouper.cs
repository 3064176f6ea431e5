/*
 * Splits element hosts into ElementHostSystem groups. Non-part hosts are clustered here by how
 * close their real-length location lines are and whether their directions match, giving one system
 * per cluster. Part hosts go to a PartHostSystemGrouper created in the constructor, and its
 * systems are appended after the clustered ones.
 */
using Autodesk.Revit.DB;
using GarveDex.ElementUtils;
using GarveDex.ElementUtils.PartUtilities;
using GarveDex.Geometry;
using GarveDex.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate.Parts;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using GarveDex.Revit.InsertExtensions.Model.Hosts;
using GarveDex.Revit.UnitUtilities;
using GarveDex.Utilities.Extensions;
using GarveDex.Revit.Extentions.ComparerExtensions;
using GarveDex.Utilities;

#region Usings

using System;
using System.Collections.Generic;
using System.Linq;

#endregion

#region Namespace

namespace GarveDex.Revit.InsertExtensions.Model.Base;

#endregion

public class ElementHostSystemGrouper : IElementHostSystemGrouper
{
    private IElementHostSystemGrouper _partGrouper;
    private Document _currentProjectDocument;

    public ElementHostSystemGrouper(Document currentProjectDocument)
    {
        _currentProjectDocument = currentProjectDocument;
        _partGrouper = new PartHostSystemGrouper(currentProjectDocument);
    }

    /// <summary>
    /// Each host joins every existing group that holds a member within maximalDistance whose line
    /// direction matches in either sense. When it matches several groups, they are merged into the
    /// first; for example, A and C in separate groups plus B close to both become one group {A, C,
    /// B}. With no match, a new group starts.
    /// </summary>
    public List<ElementHostSystem> GroupElementsIntoHostSystems(IEnumerable<ElementHost> elementHosts, double maximalDistance)
    {
        var groupedElementHosts = new List<List<ElementHost>>();
        foreach (var elementHost in elementHosts.Where(x => x is not PartHost))
        {
            var listElementHostsGroupedInOneInstance = groupedElementHosts.Where(s =>
                s.Any(eh =>
                    DoubleUtilities.IsLessOrEqual(DistanceBetweenLines(eh.RealLengthLocationLine,
                        elementHost.RealLengthLocationLine), maximalDistance) &&
                    VectorUtils
                        .IsVectorsEqualAnySide(eh.RealLengthLocationLine.Direction,
                            elementHost.RealLengthLocationLine.Direction))).ToList();
            var elementHostList = listElementHostsGroupedInOneInstance.FirstOrDefault();
            if (elementHostList is null)
            {
                elementHostList = new List<ElementHost>();
                groupedElementHosts.Add(elementHostList);
            }
            else
            {
                // Merging every matched group makes clusters the connected sets of nearby hosts,
                // so the resulting groups do not depend on the order in which hosts arrive.
                foreach (var hostList in listElementHostsGroupedInOneInstance.Skip(1))
                {
                    elementHostList.AddRange(hostList);
                    groupedElementHosts.Remove(hostList);
                }
            }

            elementHostList.Add(elementHost);
        }

        var elementHostsSystem = new List<ElementHostSystem>();
        foreach (var groupElementHosts in groupedElementHosts)
            elementHostsSystem.Add(new ElementHostSystem(groupElementHosts, _currentProjectDocument));

        // Part hosts skip the clustering above and are grouped by the part grouper instead.
        elementHostsSystem.AddRange(_partGrouper.GroupElementsIntoHostSystems(elementHosts.Where(x => x is PartHost), maximalDistance));
        
        return elementHostsSystem;
    }

    /// <summary>
    /// When the cross product has zero length, the lines are parallel, and the result is the
    /// distance from line1's start, projected onto line2, back to line1. Otherwise each endpoint of
    /// each line is projected onto the other line, and the smallest distance among those
    /// projections is returned.
    /// </summary>
    private static double DistanceBetweenLines(Line line1, Line line2)
    {
        if (line1.Direction.CrossProduct(line2.Direction).GetLength().IsDoublesEqual(0))
        {
            var point = ProjectionUtils.GetPointProjected(line2, line1.GetEndPoint(0));
            return line1.Distance(point);
        }

        var pointProjectedPoint1 = ProjectionUtils.GetPointProjected(line2, line1.GetEndPoint(0));
        var pointProjectedPoint2 = ProjectionUtils.GetPointProjected(line2, line1.GetEndPoint(1));
        var pointProjectedPoint3 = ProjectionUtils.GetPointProjected(line1, line2.GetEndPoint(0));
        var pointProjectedPoint4 = ProjectionUtils.GetPointProjected(line1, line2.GetEndPoint(1));
        var distance1 = Math.Min(line1.Distance(pointProjectedPoint1), line1.Distance(pointProjectedPoint2));
        var distance2 = Math.Min(line2.Distance(pointProjectedPoint3), line2.Distance(pointProjectedPoint4));
        return Math.Min(distance1, distance2);
    }
}
