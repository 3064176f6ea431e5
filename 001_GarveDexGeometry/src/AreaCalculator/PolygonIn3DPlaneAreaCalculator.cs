/*
 * Returns the area of a polygon whose vertices lie in one plane in 3D, or 0 for null, short or
 * degenerate input.
 */
using Autodesk.Revit.DB;
using System.Collections.Generic;
using GarveDex.Utilities;

namespace GarveDex.Geometry.AreaCalculator
{
    public class PolygonIn3DPlaneAreaCalculator
    {
        public static double GetPolygonArea(IReadOnlyList<XYZ> polygon)
        {
            if (polygon == null || polygon.Count < 3)
            {
                return 0;
            }

            XYZ p0 = polygon[0];
            XYZ sumXProduct = XYZ.Zero;

            // Pairs each vertex with its predecessor, wrapping round from the last one. For the
            // unit square (0,0,0),(1,0,0),(1,1,0),(0,1,0), two of the pairs add (0,0,1) each, the
            // sum's length is 2 and the area is 1.
            for (int i = 0, iPrev = polygon.Count - 1; i < polygon.Count; iPrev = i++)
            {
                XYZ p1 = polygon[iPrev] - p0;
                XYZ p2 = polygon[i] - p0;

                sumXProduct += p1.CrossProduct(p2);
            }

            double lengthOfXProduct = sumXProduct.GetLength();

            if (DoubleUtilities.IsZero(lengthOfXProduct))
            {
                return 0;
            }

            return 0.5 * lengthOfXProduct;
        }
    }
}
