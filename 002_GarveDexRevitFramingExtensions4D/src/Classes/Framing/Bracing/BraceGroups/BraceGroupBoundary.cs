using Autodesk.Revit.DB;
using GarveDex.Geometry;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Framing.Bracing.BraceGroups
{
    /// <summary>
    /// The two side studs between which a brace group runs, from the bottom of the first to the top of the second,
    /// as far as both sides reach.
    /// </summary>
    public class BraceGroupBoundary
    {
        public BraceGroupBoundary(FamilyInstance side1, FamilyInstance side2)
        {
            Side1Line = side1.GetLocationCurveLineAsCopy();
            Side2Line = side2.GetLocationCurveLineAsCopy();
        }

        public Line Side1Line { get; protected set; }

        public Line Side2Line { get; protected set; }

        /// <summary>The height (along <paramref name="up"/>) above which both sides stand.</summary>
        public double GetBottomHeight(XYZ up) => System.Math.Max(Low(Side1Line, up), Low(Side2Line, up));

        /// <summary>The height (along <paramref name="up"/>) below which both sides stand.</summary>
        public double GetTopHeight(XYZ up) => System.Math.Min(High(Side1Line, up), High(Side2Line, up));

        /// <summary>The point of the line at the height along <paramref name="up"/>.</summary>
        public static XYZ PointAtHeight(Line line, double height, XYZ up)
        {
            var start = line.GetEndPoint(0);
            return start + line.Direction * ((height - start.DotProduct(up)) / line.Direction.DotProduct(up));
        }

        private static double Low(Line line, XYZ up) => System.Math.Min(line.GetEndPoint(0).DotProduct(up), line.GetEndPoint(1).DotProduct(up));

        private static double High(Line line, XYZ up) => System.Math.Max(line.GetEndPoint(0).DotProduct(up), line.GetEndPoint(1).DotProduct(up));
    }
}
