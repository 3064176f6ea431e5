using Autodesk.Revit.DB;
using GarveDex.Geometry;
using GarveDex.GeometryAnalyzer.ValueObjects;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Framing.Bracing.BraceGroups
{
    /// <summary>
    /// A brace group's boundary of four members: two side studs, and the bottom and top members between which the
    /// sides are taken.
    /// </summary>
    public class FourSidesBraceGroupBoundary : BraceGroupBoundary
    {
        private readonly Line _bottom;
        private readonly Line _top;

        public FourSidesBraceGroupBoundary(FamilyInstance side1, FamilyInstance side2, FamilyInstance bottom, FamilyInstance top)
            : base(side1, side2)
        {
            _bottom = bottom.GetLocationCurveLineAsCopy();
            _top = top.GetLocationCurveLineAsCopy();
        }

        /// <summary>
        /// Makes each side run from where it meets the bottom member's line up to where it meets the top member's
        /// (the members' heights at the side, seen along the frame).
        /// </summary>
        public void TrimSideBoundariesToTopBottom(FrameVectorBase fv)
        {
            Side1Line = Trim(Side1Line, fv);
            Side2Line = Trim(Side2Line, fv);
        }

        private Line Trim(Line side, FrameVectorBase fv)
        {
            var x = side.GetEndPoint(0).DotProduct(fv.LeftToRight);
            return Line.CreateBound(PointAtHeight(side, HeightAt(_bottom, x, fv), fv.BottomToTop),
                PointAtHeight(side, HeightAt(_top, x, fv), fv.BottomToTop));
        }

        private static double HeightAt(Line member, double x, FrameVectorBase fv)
        {
            var start = member.GetEndPoint(0);
            var along = member.Direction.DotProduct(fv.LeftToRight);
            var point = System.Math.Abs(along) < 1e-9 ? start : start + member.Direction * ((x - start.DotProduct(fv.LeftToRight)) / along);
            return point.DotProduct(fv.BottomToTop);
        }
    }
}
