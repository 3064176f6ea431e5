/*
 * Orders points along an unbound line. Each point goes through GetPointProjected on that line, and
 * the results are ordered by a PointOrderComparer that uses the same direction.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using GarveDex.Geometry;

namespace GarveDex.Revit.FramingDimensioning.BusinessLogic.Comparers.Compasrison
{
    public class PointOrderComparerOnLine : IComparer<XYZ>
    {
        private IComparer<XYZ> _pointOrderComparer;

        private Line _line;

        public PointOrderComparerOnLine(XYZ origin, XYZ direction)
        {
            // The direction is passed on unnormalized.
            _pointOrderComparer = new PointOrderComparer(direction);
            _line = Line.CreateUnbound(origin, direction);
        }

        public int Compare(XYZ point1, XYZ point2)
        {
            return _pointOrderComparer.Compare(_line.GetPointProjected(point1), _line.GetPointProjected(point2));
        }
    }
}
