using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace GarveDex.Revit.FramingDimensioning.BusinessLogic.Comparers.Equality
{
    /// <summary>
    /// Vectors are equal when they are parallel, pointing either way: their unit vectors are equal points, one of them
    /// turned round or not.
    /// </summary>
    public class ParallelVectorEqualityComparer : IEqualityComparer<XYZ>
    {
        private readonly IEqualityComparer<XYZ> _pointEqualityComparer;

        public ParallelVectorEqualityComparer(IEqualityComparer<XYZ> pointEqualityComparer)
        {
            _pointEqualityComparer = pointEqualityComparer;
        }

        public bool Equals(XYZ x, XYZ y)
        {
            if (x == null || y == null)
            {
                return ReferenceEquals(x, y);
            }
            XYZ unitX = x.Normalize();
            XYZ unitY = y.Normalize();
            return _pointEqualityComparer.Equals(unitX, unitY) || _pointEqualityComparer.Equals(unitX, unitY.Negate());
        }

        public int GetHashCode(XYZ vector)
        {
            XYZ unit = vector.Normalize();
            double first = System.Math.Abs(unit.X) > 1e-3 ? unit.X : System.Math.Abs(unit.Y) > 1e-3 ? unit.Y : unit.Z;
            return _pointEqualityComparer.GetHashCode(first < 0 ? unit.Negate() : unit);
        }
    }
}
