/*
 * Finds which top or bottom profile segment a point, such as a stud end, connects to, and can
 * supply offset copies of those segment curves. ConnectsToTopBottomProfileHelper holds one
 * ConnectsToProfileHelper for the top profile and one for the bottom, and forwards each query to
 * one of them. Each helper passes its left and right segment groups, bottom-to-top direction,
 * lengthen distance and optional OffsetTransform to WallFramingManager.FindJoinsToProfile. The
 * offset factory gives each helper an OffsetTransform, whose curves are offset and trimmed to meet
 * their neighbours, then have their outer ends reconnected with the left and right side segments.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using GarveDex.Geometry;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Plate.Segments;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using GarveDex.Revit.FramingExtensions4D.Classes.Profile;
using GarveDex.Revit.FramingExtensions4D.Frame;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Framing.Studs.Calculator
{
    /// <summary>
    /// Pairs a top and a bottom lookup so callers can ask about either profile through one object;
    /// every Top method uses only _top and every Bottom method uses only _bottom.
    /// </summary>
    public class ConnectsToTopBottomProfileHelper
    {
        private readonly ConnectsToProfileHelper<TopProfileSegment> _top;
        private readonly ConnectsToProfileHelper<BottomProfileSegment> _bottom;

        public ConnectsToTopBottomProfileHelper(ConnectsToProfileHelper<TopProfileSegment> top,
            ConnectsToProfileHelper<BottomProfileSegment> bottom)
        {
            _top = top;
            _bottom = bottom;
        }

        public string GetConnectedTopSegmentUid(XYZ point)
        {
            return _top.GetConnectedSegmentUid(point);
        }

        public string GetConnectedTopSegmentUid(XYZ point, out XYZ intersectionPoint)
        {
            return _top.GetConnectedSegmentUid(point, out intersectionPoint);
        }

        public TopProfileSegment GetConnectedTopSegment(XYZ point, out XYZ intersectionPoint)
        {
            return _top.GetConnectedSegment(point, out intersectionPoint);
        }

        public string GetConnectedBottomSegmentUid(XYZ point)
        {
            return _bottom.GetConnectedSegmentUid(point);
        }
        public BottomProfileSegment GetConnectedBottomSegment(XYZ point, out XYZ intersectionPoint)
        {
            return _bottom.GetConnectedSegment(point, out intersectionPoint);
        }
        public string GetConnectedBottomSegmentUid(XYZ point, out XYZ intersectionPoint)
        {
            return _bottom.GetConnectedSegmentUid(point, out intersectionPoint);
        }

        /// <summary>
        /// Both helpers get Transform left null, so lookups run against the frame's own top and
        /// bottom segment groups with no OffsetTransform.
        /// </summary>
        public static ConnectsToTopBottomProfileHelper GetFromFrame(TotalFrame frame,
            double lengthenDist = 0)
        {
            return new ConnectsToTopBottomProfileHelper(
                ConnectsToProfileHelper<TopProfileSegment>.GetTopFromFrame(frame, lengthenDist),
                ConnectsToProfileHelper<BottomProfileSegment>.GetBottomFromFrame(frame,
                    lengthenDist));
        }

        /// <summary>
        /// Builds the same pair as GetFromFrame, then Offset attaches an OffsetTransform to each
        /// helper; this order is needed because Offset writes into the helpers' Transform fields.
        /// </summary>
        public static ConnectsToTopBottomProfileHelper GetFromFrameOffseted(WallFramingManager frameManager,
            TotalFrame frame,
            double lengthenDist = 0)
        {
            var hlperBottomToTop = new ConnectsToTopBottomProfileHelper(
                ConnectsToProfileHelper<TopProfileSegment>.GetTopFromFrame(frame, lengthenDist),
                ConnectsToProfileHelper<BottomProfileSegment>.GetBottomFromFrame(frame,
                    lengthenDist));
            hlperBottomToTop.Offset(frameManager);
            return hlperBottomToTop;
        }

        /// <summary>
        /// Offset curves are built for both profiles first, because each side reconnection edits
        /// the top and the bottom curve together.
        /// </summary>
        private void Offset(WallFramingManager frameManager)
        {
            // The OffsetTransform constructor already offsets the curves with GetTopOffset(true)
            // and the frame normal; the initializer stores the same values in its Offset and
            // Normal fields.
            _top.Transform = new OffsetTransform(frameManager, true)
            {
                Offset = frameManager.Frame.GetTopOffset(true),
                Normal = frameManager.Frame.CommonWallFrameInfo.FrameV.Normal,
            };
            _bottom.Transform = new OffsetTransform(frameManager, false)
            {
                Offset = frameManager.Frame.GetBottomOffset(true),
                Normal = frameManager.Frame.CommonWallFrameInfo.FrameV.Normal,
            };
            // Any exception here is swallowed, so a failed left reconnection does not stop the
            // right one below.
            try
            {
                if (_top.Transform.Curves.Count > 0 &&
                    _bottom.Transform.Curves.Count > 0)
                {
                    var sideSegment = frameManager.Frame.GetSideSegment(FrameSide.Left);
                    var sideSegmentCurve = sideSegment.ProfileCurve.GetCurve();
                    // For a triangular side segment a null side curve is passed, so the
                    // reconnection gets no side curve to work with.
                    if (sideSegment.IsTriangle())
                    {
                        sideSegmentCurve = null;
                    }

                    // The left side meets the first curve of each list, because OffsetTransform
                    // adds the left group's segments before the right group's.
                    int topIndex = 0;
                    int bottomindex = 0;
                    var top = _top.Transform.Curves[topIndex];
                    var bottom = _bottom.Transform.Curves[bottomindex];
                    // Curve fields are passed by ref, and CurveAndGuid is a class, so a replaced
                    // curve lands directly in the list entry.
                    ProfileCurveModelOffseter.ReconnectSidesWithTopBottomOnLeft(ref sideSegmentCurve,
                        ref top.Curve, ref bottom.Curve);
                    _top.Transform.Curves[topIndex] = top;
                    _bottom.Transform.Curves[bottomindex] = bottom;
                }
            }
            catch
            {
            }
            try
            {
                if (_top.Transform.Curves.Count > 0 &&
                    _bottom.Transform.Curves.Count > 0)
                {
                    var sideSegment = frameManager.Frame.GetSideSegment(FrameSide.Right);
                    var sideSegmentCurve = sideSegment.ProfileCurve.GetCurve();
                    if (sideSegment.IsTriangle())
                    {
                        sideSegmentCurve = null;
                    }
                    // The right side meets the last curve of each list; with three top curves and
                    // two bottom curves the indices are 2 and 1.
                    var topIndex = _top.Transform.Curves.Count - 1;
                    var bottomindex = _bottom.Transform.Curves.Count - 1;
                    var top = _top.Transform.Curves[topIndex];
                    var bottom = _bottom.Transform.Curves[bottomindex];
                    ProfileCurveModelOffseter.ReconnectSidesWithTopBottomOnRight(ref sideSegmentCurve,
                        ref top.Curve, ref bottom.Curve);
                    _top.Transform.Curves[topIndex] = top;
                    _bottom.Transform.Curves[bottomindex] = bottom;
                }
            }
            catch
            {
            }
        }


        /// <summary>
        /// Searches the top offset curves first and then the bottom ones; returns null when neither
        /// helper has a Transform or no curve carries that UID.
        /// </summary>
        public Curve GetOffseted(string segmentUid)
        {
            var curve = _top?.Transform?.TransformCurve(segmentUid);
            if (curve == null)
            {
                curve = _bottom?.Transform?.TransformCurve(segmentUid);
            }
            return curve;
        }

        /// <summary>
        /// Uses the manager's Needed top and bottom profile models instead of the frame's segment
        /// groups; no Transform is attached.
        /// </summary>
        public static ConnectsToTopBottomProfileHelper GetFromNeededFrameManager(WallFramingManager frameManager,
            double lengthenDist = 0)
        {
            return new ConnectsToTopBottomProfileHelper(
                new ConnectsToProfileHelper<TopProfileSegment>(frameManager.NeededTopProfileModel.LeftSegmentGroup,
                    frameManager.NeededTopProfileModel.RightSegmentGroup,
                    frameManager.Frame.CommonWallFrameInfo.FrameV.BottomToTop, lengthenDist),
                new ConnectsToProfileHelper<BottomProfileSegment>(frameManager.NeededBottomProfileModel.LeftSegmentGroup,
                    frameManager.NeededBottomProfileModel.RightSegmentGroup,
                    frameManager.Frame.CommonWallFrameInfo.FrameV.BottomToTop, lengthenDist));
        }

        /// <summary>
        /// Sets the lengthen distance that each helper passes to FindJoinsToProfile.
        /// </summary>
        public void SetTolerance(double tolerance)
        {
            _bottom?.SetTolerance(tolerance);
            _top?.SetTolerance(tolerance);
        }
    }

    /// <summary>
    /// Links an offset curve to the UID of the segment it was made from; Curve is a mutable field
    /// so trimming and reconnection can replace it in place.
    /// </summary>
    public class CurveAndGuid
    {
        public Curve Curve;
        public string Guid;
    }

    public class OffsetTransform
    {
        public double Offset;
        public global::Autodesk.Revit.DB.XYZ Normal;
        /// <summary>
        /// Holds the left group's segments and then the right group's, each in list order, so
        /// neighbours in the list are neighbours along the profile.
        /// </summary>
        public List<CurveAndGuid> Curves = new List<CurveAndGuid>();

        /// <summary>
        /// The flag chooses whether the curves come from the frame's top groups with the top offset
        /// or from its bottom groups with the bottom offset.
        /// </summary>
        public OffsetTransform(WallFramingManager frameManager, bool top)
        {
            if (top)
            {
                InitTop(frameManager);
            }
            else
            {
                InitBottom(frameManager);
            }
        }

        void InitTop(WallFramingManager frameManager)
        {
            var offset = frameManager.Frame.GetTopOffset(true);
            this.Add(frameManager.Frame.TopLeftProfileSegmentGroup.Segments, offset, frameManager.Frame.CommonWallFrameInfo.FrameV.Normal);
            this.Add(frameManager.Frame.TopRightProfileSegmentGroup.Segments, offset, frameManager.Frame.CommonWallFrameInfo.FrameV.Normal);
            CloseLines(this.Curves);
        }
      

        void InitBottom(WallFramingManager frameManager)
        {
            var offset = frameManager.Frame.GetBottomOffset(true);
            this.Add(frameManager.Frame.BottomLeftProfileSegmentGroup.Segments, offset, frameManager.Frame.CommonWallFrameInfo.FrameV.Normal);
            this.Add(frameManager.Frame.BottomRightProfileSegmentGroup.Segments, offset, frameManager.Frame.CommonWallFrameInfo.FrameV.Normal);
            CloseLines(this.Curves);
        }

        /// <summary>
        /// Each segment curve is offset by the given distance using the frame normal as the
        /// reference direction, keeping the segment's UID for later lookup.
        /// </summary>
        void Add<T>(List<T> segments, double offset, XYZ normal) where T : ProfileSegment
        {
            foreach (var segment in segments)
            {
                this.Curves.Add(new CurveAndGuid()
                {
                    Curve = segment.ProfileCurve.GetCurve().CreateOffset(offset, normal),
                    Guid = segment.UID
                });
            }
        }


        /// <summary>
        /// Joins each pair of neighbours at the intersection of their unbounded extensions and
        /// replaces both with straight lines. A middle curve is changed twice: for curves A, B, C,
        /// pass 0 gives A from its start to p1 and B from p1 to its end, and pass 1 rebuilds B from
        /// p1 to p2 and C from p2 to its end. Lists with zero or one curve are left unchanged. A
        /// pair with no intersection, or whose trim throws, keeps its curves.
        /// </summary>
        static void CloseLines(List<CurveAndGuid> list)
        {
            for (int i = 0; i < list.Count - 1; i++)
            {
                try
                {
                    var p = IntersectionUtils.GetCurvesIntersectionPoint(CurveUtils.MakeUnbound(list[i].Curve),
                        CurveUtils.MakeUnbound(list[i + 1].Curve));
                    if (p != null)
                    {
                        var first = LineUtils.NewLineBound(CurveUtils.GetEndPoint(list[i].Curve, 0), p);
                        var second = LineUtils.NewLineBound(p, CurveUtils.GetEndPoint(list[i + 1].Curve, 1));
                        list[i].Curve = first;
                        list[i + 1].Curve = second;
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Returns the first curve whose stored UID matches, so with duplicate UIDs only the first
        /// counts; returns null when none matches.
        /// </summary>
        public Curve TransformCurve(string segmentUid)
        {
            return this.Curves?.FirstOrDefault(x => x.Guid == segmentUid)?.Curve ?? null;
        }
    }

    /// <summary>
    /// Answers connection queries for one profile, top or bottom, chosen by T.
    /// </summary>
    public class ConnectsToProfileHelper<T> where T : ProfileSegment
    {
        private readonly LeftProfileSegmentGroup<T> _left;
        private readonly RightProfileSegmentGroup<T> _right;
        readonly XYZ _bottomToTop;
        private double _lengthenDist;
        /// <summary>
        /// Null unless ConnectsToTopBottomProfileHelper.Offset assigns it; it is passed as is to
        /// FindJoinsToProfile.
        /// </summary>
        public OffsetTransform Transform;

        public ConnectsToProfileHelper(LeftProfileSegmentGroup<T> left,
            RightProfileSegmentGroup<T> right,
            XYZ bottomToTop, double lengthenDist=0)
        {
            _left = left;
            _right = right;
            _bottomToTop = bottomToTop;
            // The constructor's lengthenDist is stored through SetTolerance, so both routes set
            // the same field.
            this.SetTolerance(lengthenDist);
        }

        public void SetTolerance(double tolerance)
        {
            _lengthenDist = tolerance;
        }

        public string GetConnectedSegmentUid(XYZ point)
        {
            return GetConnectedSegmentUid(point, out _);
        }

        public string GetConnectedSegmentUid(XYZ point, out XYZ intersectionPoint)
        {
            var segment = GetConnectedSegment(point, out intersectionPoint);

            // Yields null when FindJoinsToProfile finds no segment.
            return segment?.UID;
        }

        public T GetConnectedSegment(XYZ point, out XYZ intersectionPoint)
        {
            return WallFramingManager.FindJoinsToProfile(point,
                _left, _right, _bottomToTop, out intersectionPoint,_lengthenDist,
                this.Transform);
        }

        /// <summary>
        /// Takes the frame's top left and right groups and its bottom-to-top vector;
        /// GetBottomFromFrame below does the same with the bottom groups.
        /// </summary>
        public static ConnectsToProfileHelper<TopProfileSegment> GetTopFromFrame(TotalFrame frame,
            double lengthenDist = 0)
        {
            return new ConnectsToProfileHelper<TopProfileSegment>(frame.TopLeftProfileSegmentGroup,
                frame.TopRightProfileSegmentGroup,
                frame.CommonWallFrameInfo.FrameV.BottomToTop, lengthenDist);
        }

        public static ConnectsToProfileHelper<BottomProfileSegment> GetBottomFromFrame(TotalFrame frame,
            double lengthenDist = 0)
        {
            return new ConnectsToProfileHelper<BottomProfileSegment>(frame.BottomLeftProfileSegmentGroup,
                frame.BottomRightProfileSegmentGroup,
                frame.CommonWallFrameInfo.FrameV.BottomToTop, lengthenDist);
        }
    }
}
