using System.Linq;
using Autodesk.Revit.DB;
using GarveDex.Geometry;
using GarveDex.Revit.Extentions.Calculate.Intersections;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Plate.Segments;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.Studs.Calculator;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.FramingServices;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Framing
{
    /// <summary>
    /// Frames one layer of a host: the host and the frame made for the layer.
    /// </summary>
    public partial class WallFramingManager
    {
        public WallFramingManager(FramingHost frameHost, TotalFrame frame)
        {
            FrameHost = frameHost;
            Frame = frame;
        }

        public FramingHost FrameHost { get; }

        public TotalFrame Frame { get; }

        /// <summary>The top profile as the host needs it now.</summary>
        public ProfileSegmentModel<TopProfileSegment> NeededTopProfileModel { get; set; }

        /// <summary>The bottom profile as the host needs it now.</summary>
        public ProfileSegmentModel<BottomProfileSegment> NeededBottomProfileModel { get; set; }

        /// <summary>
        /// The profile segment that the line through <paramref name="point"/> along <paramref name="bottomToTop"/>
        /// meets nearest to the point, with where it meets it; each segment's line is taken from
        /// <paramref name="transform"/> where it holds one and lengthened at both ends by
        /// <paramref name="lengthenDist"/>. Null where it meets none.
        /// </summary>
        public static T FindJoinsToProfile<T>(XYZ point, LeftProfileSegmentGroup<T> left,
            RightProfileSegmentGroup<T> right, XYZ bottomToTop, out XYZ intersectionPoint, double lengthenDist,
            OffsetTransform transform) where T : ProfileSegment
        {
            intersectionPoint = null;
            T found = null;
            var line = LineUtils.NewLineUnbound(point, bottomToTop);
            foreach (var segment in left.Segments.Concat(right.Segments))
            {
                var curve = transform?.TransformCurve(segment.UID) ?? segment.ProfileCurve?.GetCurve();
                if (curve is Line segmentLine && lengthenDist > 0)
                {
                    curve = segmentLine.LengthenLine(lengthenDist);
                }

                if (curve == null)
                {
                    continue;
                }

                foreach (var p in line.GetIntersectPoints(curve))
                {
                    if (intersectionPoint == null || p.DistanceTo(point) < intersectionPoint.DistanceTo(point))
                    {
                        intersectionPoint = p;
                        found = segment;
                    }
                }
            }

            return found;
        }

        public static WallFramingManager GetFrameManager(FramingHost frameHost, TotalFrame frame)
        {
            frame.FramingHost = frameHost;
            return new WallFramingManager(frameHost, frame);
        }
    }
}
