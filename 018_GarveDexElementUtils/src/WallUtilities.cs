/*
 * Finds the walls that touch an end of a wall by testing each other wall's location curve against
 * the wall's two end points.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using GarveDex.Geometry;

namespace GarveDex.ElementUtils
{
    public static partial class WallUtilities
    {
        /// <summary>
        /// The other walls whose location lines reach an end of the wall's location line.
        /// </summary>
        public static List<Wall> GetJoinedWallsToEnds(HostObject wall)
        {
            var curve = LocationUtils.GetLocationCurveCurve(wall);
            // Without a location curve the wall has no ends, so no walls are found.
            if (curve == null)
                return new List<Wall>();
            var ends = new[] { curve.GetEndPoint(0), curve.GetEndPoint(1) };
            // Walls with no location curve fail the pattern test and drop out; the rest are kept
            // when either end point passes IsOnCurve.
            return new FilteredElementCollector(wall.Document).OfClass(typeof(Wall)).Cast<Wall>()
                .Where(other => other.Id != wall.Id)
                .Where(other => LocationUtils.GetLocationCurveCurve(other) is Curve otherCurve && ends.Any(end => otherCurve.IsOnCurve(end)))
                .ToList();
        }
    }
}
