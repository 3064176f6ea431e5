/*
 * Lets Revit lines serve as keys in hashed collections, delegating equality to LineUtils and
 * hashing on both endpoints' text.
 */
using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace GarveDex.Geometry;

public class LineComparer : IEqualityComparer<Line>
{
    public bool Equals(Line x, Line y)
    {
        return LineUtils.AreLinesEqual(x, y);
    }

    public int GetHashCode([DisallowNull] Line obj)
    {
        try
        {
            // Joins the text of endpoint 0 then endpoint 1, so the hash depends on endpoint order.
            return (CurveUtils.GetEndPoint(obj, 0).ToString() + CurveUtils.GetEndPoint(obj, 1).ToString())
            .GetHashCode();
        }
        catch { }

        // Reached only when reading or formatting an endpoint throws.
        return obj.GetHashCode();
    }
}
