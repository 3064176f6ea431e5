using System.Linq;
using Autodesk.Revit.DB;
using GarveDex.Geometry;
using GarveDex.Revit.Extentions.Calculate.Intersections;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Profile;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Cripples.Top
{
    /// <summary>
    /// Fits a vertical element's line, moved across the layer, between the top and bottom profile segments that it
    /// joins to: each end where the line meets that segment's line (moved across the layer as well), so that the
    /// element follows a sloped plate.
    /// </summary>
    public class RotateBySlopeAndPushToSideReCalculator
    {
        /// <summary>The calculator of the manager's frame (the segments are handed to each call).</summary>
        public RotateBySlopeAndPushToSideReCalculator(WallFramingManager frameManager)
        {
        }

        /// <summary>
        /// The line with its start on the bottom segment and its end on the top segment, both taken
        /// <paramref name="yTranslation"/> across the layer; an end stays where its segment is missing or not met.
        /// </summary>
        public Line ReCalculate(Line line, XYZ yTranslation, ProfileSegment joinsToTopSegment, ProfileSegment joinsToBottomSegment)
        {
            if (line == null)
                return null;
            var start = Meet(line, yTranslation, joinsToBottomSegment) ?? line.GetEndPoint(0);
            var end = Meet(line, yTranslation, joinsToTopSegment) ?? line.GetEndPoint(1);
            return start.IsAlmostEqualTo(end) ? line : Line.CreateBound(start, end);
        }

        private static XYZ Meet(Line line, XYZ yTranslation, ProfileSegment segment)
        {
            var curve = segment?.ProfileCurve?.GetCurve();
            if (curve == null)
                return null;
            var moved = curve.CreateTransformed(Transform.CreateTranslation(yTranslation ?? XYZ.Zero));
            return LineUtils.NewLineUnbound(line.GetEndPoint(0), line.Direction).GetIntersectPoints(moved).FirstOrDefault();
        }
    }
}
