/*
 * Orders two points along a fixed direction using the unit vector from y to x: a vector matching
 * the direction gives 1, its reverse gives -1, and a zero vector gives 0.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using GarveDex.Geometry;
using GarveDex.Geometry.Comparers;

namespace GarveDex.Revit.FramingDimensioning.BusinessLogic.Comparers.Compasrison
{
    public class PointOrderComparer : IComparer<XYZ>
    {
        private IEqualityComparer<XYZ> _pointEqualityComparer;

        public PointOrderComparer(XYZ direction)
        {
            // Kept as given, not normalized, so the exact-match tests below expect a unit vector.
            this.Direction = direction;
            _pointEqualityComparer = new PointEqualityComparer();
        }

        public XYZ Direction { get; private set; }

        public int Compare(XYZ x, XYZ y)
        {
            // Example with Direction (0,0,1): x (0,0,4) and y (0,0,1) give (0,0,1), so x sorts
            // after y.
            var normalizedDirectionBetweenPoints = (x - y).Normalize();

            if (_pointEqualityComparer.Equals(normalizedDirectionBetweenPoints, Direction))
            {
                return 1;
            }

            if (_pointEqualityComparer.Equals(normalizedDirectionBetweenPoints, XYZ.Zero))
            {
                return 0;
            }

            if (_pointEqualityComparer.Equals(normalizedDirectionBetweenPoints, -Direction))
            {
                return -1;
            }

            // Vectors not parallel to Direction fall to IsVectorPointingToSide with zero
            // tolerance; a false result gives -1, so such pairs never compare equal.
            if (normalizedDirectionBetweenPoints.IsVectorPointingToSide(Direction, 0d))
            {
                return 1;
            }

            return -1;
        }
    }
}
