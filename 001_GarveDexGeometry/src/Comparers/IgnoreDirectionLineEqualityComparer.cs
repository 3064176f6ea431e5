/*
 * Treats two lines as equal when their endpoints match pairwise under a point comparer, in either
 * order, so a line and its reverse count as the same.
 */
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;

namespace GarveDex.Geometry.Comparers;

public class IgnoreDirectionLineEqualityComparer : IEqualityComparer<Line>
{
    private readonly int _precision;

    private readonly double _tolerance;

    private IEqualityComparer<XYZ> _pointEqualityComparer;

    /// <summary>
    /// The default precision of 4 gives a tolerance of 1e-4 and a PointEqualityComparer with that
    /// precision.
    /// </summary>
    public IgnoreDirectionLineEqualityComparer()
        : this(4)
    {
    }

    public IgnoreDirectionLineEqualityComparer(int precision)
        : this(precision, new PointEqualityComparer(precision))
    {
    }

    public IgnoreDirectionLineEqualityComparer(int precision, IEqualityComparer<XYZ> pointEqualityComparer)
    {
        _precision = precision;
        _tolerance = Math.Pow(10, -_precision);
        _pointEqualityComparer = pointEqualityComparer;
    }

    public bool Equals(Line line1, Line line2)
    {
        XYZ start1 = line1.GetEndPoint(0);
        XYZ end1 = line1.GetEndPoint(1);
        XYZ start2 = line2.GetEndPoint(0);
        XYZ end2 = line2.GetEndPoint(1);
        return (_pointEqualityComparer.Equals(start1, start2) && _pointEqualityComparer.Equals(end1, end2)) || (_pointEqualityComparer.Equals(start1, end2) && _pointEqualityComparer.Equals(end1, start2));
    }

    public int GetHashCode(Line line)
    {
        // Bitwise OR does not depend on order, so a line and its reversed copy get the same hash,
        // in line with Equals.
        return _pointEqualityComparer.GetHashCode(line.GetEndPoint(0)) | _pointEqualityComparer.GetHashCode(line.GetEndPoint(1));
    }
}
