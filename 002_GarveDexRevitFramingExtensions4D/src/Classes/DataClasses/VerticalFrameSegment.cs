using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using GarveDex.Revit.Extentions.Calculate.Intersections;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Plate.Segments;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.ProfileOffset;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.Studs.Calculator;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.Update.DoorsAndWindows.Joins;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.CreateUpdate;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.CreateUpdate.Common;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.Services.Miter;
using GarveDex.Revit.FramingExtensions4D.Classes.Profile;
using GarveDex.Revit.FramingExtensions4D.Classes.Services.Search;
using GarveDex.Revit.FramingExtensions4D.Classes.Utils;
using GarveDex.Revit.FramingExtensions4D.Frame;
using Autodesk.Revit.DB;
using GarveDex.Geometry;
using GarveDex.ElementUtils;
using GarveDex.Revit.Extentions;
using GarveDex.Revit.FramingExtensions4D.FramingJoins.JoinTypes;
using GarveDex.Utilities;

namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses
{
    /// <summary>
    /// A stud line that runs between a top and a bottom profile segment, found through TopUID and
    /// BottomUID. Equality and hashing go by UID alone, ignoring case.
    /// </summary>
    public class VerticalFrameSegment : IProfileCurve
    {

        /// <summary>
        /// Used to Identify copy from Original studs if copyied beams are frmo original studs 
        /// </summary>
        [XmlIgnore]
        public string TMP_TAG { get; set; }
       
        /// <summary>
        /// Used for noharas override in UnsuccesedNoharaDataRepository
        /// </summary>
        [XmlIgnore]
        public string TMP_TAG2 { get; set; }

        /// <summary>
        /// Used for noharas override in UnsuccesedNoharaDataRepository
        /// </summary>
        [XmlIgnore]
        public string TMP_TAG3 { get; set; }


        /// <summary>
        /// Like the other [XmlIgnore] members, XmlSerializer does not write this, so it is null or
        /// default after an XML round trip.
        /// </summary>
        [XmlIgnore]
        public string ComputationalUidOfCopiedSource { get; set; }

        /// <summary>
        ///     Computed face plane for plate
        /// </summary>
        [XmlIgnore]
        public EndLengthen CurveFacePlane;

        [XmlIgnore] 
        public FrameSide FrameSideForNohara { get; set; }

        /// <summary>
        /// Gets or sets any unique identifier value for profile segments between wall modifications
        /// </summary>
        [XmlIgnore] 
        public string ComputationalUID { get; set; }

        /// <summary>
        ///     Contains UID of the top profile profileSegmentTo
        /// </summary>
        public string TopUID { get; set; }


        /// <summary>
        ///     Contains UID of the bottom profile profileSegmentTo
        /// </summary>
        public string BottomUID { get; set; }

        /// <summary>
        ///     Unique identifier
        /// </summary>
        public string UID { get; set; }

        /// <summary>
        ///     Using for first and last studs since there is Left and Right selection
        /// </summary>
        public FrameSide Side { get; set; }

        /// <summary>
        ///     Gets or sets the curve.
        /// </summary>
        /// <value>
        ///     The curve.
        /// </value>
        public Classes.Profile.ProfileCurve ProfileCurve { get; set; }


        /// <summary>
        ///     Number of the stud in order of creation
        /// </summary>
        /// <value>
        ///     The number.
        /// </value>
        public int Number { get; set; }

        /// <summary>
        ///     Initializes a new instance of the <see cref="VerticalFrameSegment" /> class.
        /// </summary>
       
        public VerticalFrameSegment()
        {
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="VerticalFrameSegment" /> class.
        /// </summary>
        /// <param name="profileCurve">The vertical profile curve.</param>
        /// <param name="uid">The UID.</param>
        public VerticalFrameSegment(IProfileCurve profileCurve, string uid)
        {
            // A null profileCurve leaves ProfileCurve null, and the members below that check
            // ProfileCurve for null then do nothing or return empty results.
            ProfileCurve = profileCurve?.ProfileCurve;
            UID = uid;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="VerticalFrameSegment" /> class.
        /// </summary>
        /// <param name="curve">The curve.</param>
        /// <param name="number">The number.</param>
        /// <param name="side">The side.</param>
        public VerticalFrameSegment(Curve curve, int number, FrameSide side)
        {
            ProfileCurve = new Classes.Profile.ProfileCurve(curve);
            Number = number;
            Side = side;
            // Each construction gets a fresh Guid, and ComputationalUID starts out equal to it.
            UID = Guid.NewGuid().ToString();
            ComputationalUID = UID;
        }

        /// <summary>
        /// Converts from studs in specified by the framing beams manager
        /// </summary>
        public static VerticalFrameSegment Convert(FamilyInstance beam, IProfileCurve profileCurveImplementation,
            string takeOnlySignleFramingBeamWithUid = "")
        {
            // Any exception during conversion gives null instead of propagating, so callers must
            // handle null.
            try
            {
                // Number 0 and Left are fixed here, whatever the beam's real position in the
                // frame.
                var newStud = new VerticalFrameSegment(beam.GetLocationCurveCurve(), 0, FrameSide.Left);
                newStud.ProfileCurve.FramingBeamsMngr = profileCurveImplementation.ProfileCurve.FramingBeamsMngr;

                // A blank or whitespace-only uid means no filter, and the stud keeps all beams of
                // the source manager.
                if (!string.IsNullOrWhiteSpace(takeOnlySignleFramingBeamWithUid))
                {
                    // The clone is taken before Clear, so the source manager's beam list is not
                    // emptied.
                    newStud.ProfileCurve.FramingBeamsMngr= newStud.ProfileCurve.FramingBeamsMngr.CloneXML();
                    newStud.ProfileCurve.FramingBeamsMngr.FramingBeams.Clear();
                    // The lookup goes to the source manager because the clone's list was just
                    // cleared.
                    var fb = profileCurveImplementation.ProfileCurve.FramingBeamsMngr.Find(takeOnlySignleFramingBeamWithUid);
                    newStud.ProfileCurve.FramingBeamsMngr.FramingBeams.Add(fb);
                }
                  
                return newStud;
            }
            catch
            {
            }

            return null;
        }

        /// <summary>
        ///     Clones the other with original UID
        /// </summary>
        /// <param name="additionalData">The data with all beams.</param>
        /// <returns></returns>
        public VerticalFrameSegment CloneWithUID(VerticalFrameSegment additionalData)
        {
            // MemberwiseClone copies references; newOne gets a ProfileCurve of its own on the same
            // curve, so the beam list set below is seen only through newOne.
            var newOne = MemberwiseClone() as VerticalFrameSegment;
            newOne.ProfileCurve = new Classes.Profile.ProfileCurve(ProfileCurve.GetCurve());
            newOne.UID = additionalData.UID;
            newOne.ProfileCurve.FramingBeamsMngr.FramingBeams = additionalData.ProfileCurve.FramingBeamsMngr.FramingBeams;
            return newOne;
        }

        /// <summary>
        ///     Clones the other with original UID
        /// </summary>
        /// <param name="additionalData">The data with all beams.</param>
        /// <returns></returns>
        public EndFrameSegment CloneWithUID(EndFrameSegment additionalData)
        {
            // Must be called on an EndFrameSegment. MemberwiseClone keeps the runtime type, and
            // for any other type the as-cast yields null. newOne gets a ProfileCurve of its own, as
            // in the overload above.
            var newOne = MemberwiseClone() as EndFrameSegment;
            newOne.ProfileCurve = new Classes.Profile.ProfileCurve(ProfileCurve.GetCurve());
            newOne.UID = additionalData.UID;
            newOne.ProfileCurve.FramingBeamsMngr.FramingBeams = additionalData.ProfileCurve.FramingBeamsMngr.FramingBeams;
            // Rotate180 and PreviousSheathingState are always taken from additionalData. The
            // join-specific data below is taken only conditionally.
            newOne.Rotate180 = additionalData.Rotate180;

            // This stays true unless the two segments disagree on
            // IsFSplitedEndAndFlippedToOpposite. When this one is not flipped, a disagreement
            // counts only if its join type is an F-split join.
            bool doNotTransferFromUnsuccessed = true;

            if (newOne.IsFSplitedEndAndFlippedToOpposite)
            {
                if (!additionalData.IsFSplitedEndAndFlippedToOpposite)
                {
                    doNotTransferFromUnsuccessed = false;
                }
            }
            else
            {
                if (WallJoinTypeUtils.IsFSplittedJoin(newOne.JoinType))
                {
                    if (additionalData.IsFSplitedEndAndFlippedToOpposite)
                    {
                        doNotTransferFromUnsuccessed = false;
                    }
                }
            }

            if (doNotTransferFromUnsuccessed)
            {
                // Even then, config is copied only when the join types are equal. EndType stays
                // this instance's own for triangles.
                if (additionalData.JoinType == newOne.JoinType)
                {
                    newOne.ConnectionConfig = additionalData.ConnectionConfig;
                    if (!newOne.IsTriangle())
                    {
                        newOne.EndType = additionalData.EndType;
                    }
                }
            }

            newOne.PreviousSheathingState = additionalData.PreviousSheathingState;
            return newOne;
        }



        /// <summary>
        /// Forwards with topBottomOffsetToLastBeamExternal false and addTopBottomOffsets true. Note
        /// that c comes second here but later in the target overload.
        /// </summary>
        public Line GetInsertCurve(FrameDatumPlane datumPlane, Line c, Document doc,
            TotalFrame frame, Func<string, ProfileSegment> topSearch, Func<string, ProfileSegment> bottomSearch,
            XYZ pushVector = null,
            double offset = 0, bool findIntersections = false, bool pushDownDirZ = false, bool addBottomOffset = true,
            bool addTopOffset = true)
        {
            return GetInsertCurve(datumPlane, doc, frame, topSearch, bottomSearch, pushVector, offset, c,
                findIntersections, false, true, pushDownDirZ, addBottomOffset, addTopOffset);
        }


        /// <summary>
        ///     Gets the profile curve.
        /// </summary>
        /// <param name="datumPlane">The datum plane.</param>
        /// <param name="doc">The document.</param>
        /// <param name="frame">The wall frame.</param>
        /// <param name="pushVector">The push vector.</param>
        /// <param name="offset">The offset.</param>
        /// <param name="c">Line to replace (optional).</param>
        /// <param name="findIntersections">if set to <c>true</c> [find intersections].</param>
        /// <param name="topBottomOffsetToLastBeamExternal">if set to <c>true</c> [top bottom offset to last beam external] used
        ///     for between top and bottom plates lengthen.</param>
        /// <param name="pushDownDirZ">if set to <c>true</c> [push down Z].</param>
        /// <returns></returns>
        public Line GetInsertCurve(FrameDatumPlane datumPlane, Document doc,
            TotalFrame frame, Func<string, ProfileSegment> topSearch, Func<string, ProfileSegment> bottomSearch,
            XYZ pushVector = null,
            double offset = 0, Line c = null, bool findIntersections = false,
            bool topBottomOffsetToLastBeamExternal = false, bool addTopBottomOffsets = true, bool pushDownDirZ = false,
            bool addBottomOffset = true,
            bool addTopOffset = true, ConnectsToTopBottomProfileHelper helper = null)
        {
            // Precedence of the base line: a pushed curve wins over c, and c wins over the profile
            // line. When pushVector is given, c is ignored.
            var x = ProfileCurve.GetLine();
            if (c != null)
            {
                x = c;
            }
            if (pushVector != null)
            {
                if (datumPlane != null)
                {
                    // The push always starts from ProfileCurve's own curve, not from c.
                    x = datumPlane.GetCurvePushedAlongsideCurve(ProfileCurve.GetCurve(), pushVector, offset) as Line;
                }
                else
                {
                    x = ProfileCurve.GetCurvePushed(pushVector, offset) as Line;
                }
            }

            // A false value here overrides both addTopOffset and addBottomOffset.
            if (!addTopBottomOffsets)
            {
                addTopOffset = false;
                addBottomOffset = false;
            }

            var joinsToTopSegment = FindJoinsToTopSegment(topSearch);
            double topOfseettMy;
            // topOfseettMy is the plate component of the top offset. It replaces topOffset later
            // when the helper supplies an offset plate line.
            double topOffset = ProfileTopOffsetCalculator.GetTopOffset(frame, joinsToTopSegment, out topOfseettMy);

            // The external variant replaces both the total and the out value, and the standard
            // result above is discarded.
            if (topBottomOffsetToLastBeamExternal)
            {
                topOffset = ProfileTopOffsetCalculator.GetTopOffsetoLastBeamExternal(frame, joinsToTopSegment, out topOfseettMy);
            }

            // Zeroing here also keeps the helper branch from restoring the plate component,
            // because that branch only replaces non-zero offsets.
            if (!addTopOffset)
            {
                topOffset = 0;
            }

            var joinsToBottomSegment = FindJoinsToBottomSegment(bottomSearch);
            var bottomOffset = ProfileBottomOffsetCalculator.GetBottomOffset(frame, joinsToBottomSegment);

            if (topBottomOffsetToLastBeamExternal)
            {
                bottomOffset = ProfileBottomOffsetCalculator.GetBottomOffsetToLastBeamExternal(frame, joinsToBottomSegment);
            }

            if (!addBottomOffset)
            {
                bottomOffset = 0;
            }
            
            

            // Important to include topOffset since it will also include segments
            //with FramingJoinType.FlatFlat which needs lengthening
            if (pushVector != null || findIntersections)
            {
                // The bottom plate component is passed as 0, so a helper-supplied bottom line
                // drops the bottom offset entirely.
                x = LengthenCurveToProfileIntersections(joinsToTopSegment, joinsToBottomSegment, x, helper,
                    ref bottomOffset, ref topOffset, frame, topOfseettMy, 0);
            }

            // If specified - rarely used
            var direction = x.GetVectorOfCurve();
            if (pushDownDirZ)
            {
                // For a line that is not vertical, offsets along world Z move the new ends off the
                // original line.
                direction = XYZ.BasisZ;
            }

            // The start moves forward by bottomOffset and the end moves back by topOffset, so
            // positive offsets shorten. Example: a vertical line from Z 0 to 10 with a bottom
            // offset of 0.5 and a top offset of 0.25 becomes 0.5 to 9.75.
            return LineUtils.NewLineBound(x.GetEndPoint(0) + direction * bottomOffset,
                x.GetEndPoint(1) + direction.Negate() * topOffset);
        }

        /// <summary>
        ///  Gets the insert line.
        /// </summary>
        /// <param name="line">The line.</param>
        /// <param name="frame">The frame.</param>
        /// <param name="joinsToTopSegment">The joins to top segment.</param>
        /// <param name="joinsToBottomSegment">The joins to bottom segment.</param>
        /// <returns></returns>
        public Line GetInsertLine(Line line, TotalFrame frame, ProfileSegment joinsToTopSegment,
            ProfileSegment joinsToBottomSegment, ConnectsToTopBottomProfileHelper helper)
        {
            // Unlike GetInsertCurve, this always lengthens to the plate intersections and applies
            // both offsets with no flags.
            double topOffsetTmp;
            var topOffset = ProfileTopOffsetCalculator.GetTopOffset(frame, joinsToTopSegment, out topOffsetTmp);
            var bottomOffset = ProfileBottomOffsetCalculator.GetBottomOffset(frame, joinsToBottomSegment);

            line = LengthenCurveToProfileIntersections(joinsToTopSegment, joinsToBottomSegment, line, helper,
                ref bottomOffset, ref topOffset, frame, topOffsetTmp, 0);

            // When both offsets are zero within tolerance, the intersected line is returned as is.
            if (!topOffset.IsZero() || !bottomOffset.IsZero())
            {
                line = line.LengthenLine(-bottomOffset, -topOffset);
            }

            return line;
        }

        /// <summary>
        /// Moves the stud's ends along its own direction to where it crosses the unbounded top and
        /// bottom plate lines, extending or trimming it. End 0 is treated as the bottom and end 1
        /// as the top. On any exception or missing intersection, the input line is returned
        /// unchanged.
        /// </summary>
        private static Line LengthenCurveToProfileIntersections(
            ProfileSegment joinsToTopSegment, 
            ProfileSegment joinsToBottomSegment, 
            Line curve, 
            ConnectsToTopBottomProfileHelper helper,
            ref double bottomOffset, 
            ref double topOffset,
            TotalFrame frame, 
            double topOffsetsPlateComponent,
            double bottomOffsetsPlateComponent)
        {
            if (joinsToTopSegment != null && joinsToBottomSegment != null)
            {
                try
                {
                    // *************************************
                    // *** Top and bottom exists studs *****
                    // *************************************

                    Curve joinToTopOfJoinedPlateLine = joinsToTopSegment.ProfileCurve.GetCurve();
                    Curve joinToBottomOfJoinedPlateLine = joinsToBottomSegment.ProfileCurve.GetCurve();
                    if (helper != null)
                    {
                        // A helper-supplied offset line replaces the plate curve. A non-zero
                        // offset is then swapped for the plate component passed in, and a zero
                        // offset stays zero.
                        var joinedall = helper.GetOffseted(joinsToTopSegment.UID);
                        if (joinedall != null)
                        {
                            joinToTopOfJoinedPlateLine = joinedall;
                            if (topOffset.IsValidAndNonZero())
                            {
                                topOffset = topOffsetsPlateComponent;
                            }
                        }

                        var joindbottom = helper.GetOffseted(joinsToBottomSegment.UID);
                        if (joindbottom != null)
                        {
                            joinToBottomOfJoinedPlateLine = joindbottom;
                            if (bottomOffset.IsValidAndNonZero())
                            {
                                bottomOffset = bottomOffsetsPlateComponent;
                            }
                        }
                    }

                    // The stud line is made unbounded so that crossings beyond its current ends
                    // still count.
                    var unboundLine = LineUtils.NewLineUnbound(curve.GetEndPoint(0), curve.GetVectorOfCurve());

                    // The plate lines are unbounded so the stud meets them even past the plate's
                    // own ends.
                    joinToTopOfJoinedPlateLine.MakeUnbound();
                    joinToBottomOfJoinedPlateLine.MakeUnbound();

                    var intersections1 = unboundLine.GetIntersectPoints(joinToTopOfJoinedPlateLine);
                    var intersections2 = unboundLine.GetIntersectPoints(joinToBottomOfJoinedPlateLine);
                    // Only the first intersection point with each plate is used.
                    var intersectionUp = intersections1.FirstOrDefault();
                    var intersectionDown = intersections2.FirstOrDefault();
                    // Both crossings are needed. If either is missing, neither end moves, but
                    // offsets already replaced above stay replaced.
                    if (intersectionDown != null && intersectionUp != null)
                    {
                        curve = LineUtils.NewLineBound(intersectionDown, intersectionUp);
                    }
                }
                catch
                {

                }
            }
            else if (joinsToTopSegment != null)
            {
                try
                {
                    // *************************************
                    // *** Only top exist ******************
                    // *************************************
                    Curve joinToTopOfPlateLineTop = joinsToTopSegment.ProfileCurve.GetCurve();
                    var unboundLine = LineUtils.NewLineUnbound(curve.GetEndPoint(0), curve.GetVectorOfCurve());
                    joinToTopOfPlateLineTop.MakeUnbound();
                    var intersections = unboundLine.GetIntersectPoints(joinToTopOfPlateLineTop);
                    var last = intersections.FirstOrDefault();
                    if (last != null)
                    {
                        // Top only: the start is kept and the end is set to the top crossing.
                        curve = LineUtils.NewLineBound(curve.GetEndPoint(0), last);
                    }
                }
                catch
                {
                }
            }
            else if (joinsToBottomSegment != null)
            {
                try
                {
                    // *************************************
                    // *** Only bottom exist ***************
                    // *************************************
                    Curve joinToBottomOfPlateLinebottom = joinsToBottomSegment.ProfileCurve.GetCurve();
                    var unboundLine = LineUtils.NewLineUnbound(curve.GetEndPoint(0), curve.GetVectorOfCurve());
                    joinToBottomOfPlateLinebottom.MakeUnbound();
                    var intersections = unboundLine.GetIntersectPoints(joinToBottomOfPlateLinebottom);
                    var last = intersections.FirstOrDefault();
                    if (last != null)
                    {
                        // Bottom only: the end is kept and the start is set to the bottom
                        // crossing.
                        curve = LineUtils.NewLineBound(last, curve.GetEndPoint(1));
                    }
                }
                catch
                {
                }
            }


            return curve;
        }


        /// <summary>
        /// Gets the insert curve between top bottom external.
        /// </summary>
        /// <param name="datumnPlane">The datumn plane.</param>
        /// <param name="doc">The document.</param>
        /// <param name="totalWallFrame">The total wall frame.</param>
        /// <param name="pushVector">The push vector.</param>
        /// <param name="offset">The offset.</param>
        /// <param name="findIntersections"></param>
        /// <returns></returns>
        public Line GetInsertCurveBetweenTopBottomExternal(FrameDatumPlane datumnPlane, Document doc,
            TotalFrame totalWallFrame, Func<string, ProfileSegment> topSearch, Func<string, ProfileSegment> bottomSearch,
            XYZ pushVector = null,
            double offset = 0, bool findIntersections = false, Line c = null, bool externalBeams = true)
        {
            // externalBeams maps to topBottomOffsetToLastBeamExternal and defaults to true.
            return GetInsertCurve(datumnPlane, doc, totalWallFrame, topSearch, bottomSearch, pushVector,
                offset, c, findIntersections, externalBeams);
        }


        /// <summary>
        /// FInds the joins to profile curve.
        /// </summary>
        /// <param name="bottomSearch">The bottom segment search.</param>
        /// <returns></returns>
        public ProfileSegment FindJoinsToBottomSegment(Func<string, ProfileSegment> bottomSearch)
        {
            // A null search, a blank BottomUID or an exception thrown by the search all give null.
            ProfileSegment result = null;
            try
            {
                if (bottomSearch != null && !string.IsNullOrWhiteSpace(BottomUID))
                {
                    result = bottomSearch.Invoke(BottomUID);
                }
            }
            catch
            {
            }

            return result;
        }

        /// <summary>
        /// FInds the joins to profile curve.
        /// </summary>
        /// <param name="topSearch">The top segment search.</param>
        /// <returns></returns>
        public ProfileSegment FindJoinsToTopSegment(Func<string, ProfileSegment> topSearch)
        {
            // A null search, a blank TopUID or an exception thrown by the search all give null.
            ProfileSegment result = null;
            try
            {
                if (topSearch != null && !string.IsNullOrWhiteSpace(TopUID))
                {
                    result = topSearch.Invoke(TopUID);
                }
            }
            catch
            {
            }

            return result;
        }

        /// <summary>
        ///     Gets the opening box.
        /// </summary>
        /// <param name="doc">The document.</param>
        /// <param name="direction">The direction.</param>
        /// <param name="width">The width.</param>
        /// <param name="boxFacingDirection">The facing direction of the box.</param>
        /// <param name="frameHost">The frame host.</param>
        /// <returns></returns>
        public OrientedXYZBox GetOpeningBox(Document doc, XYZ direction, double width, XYZ boxFacingDirection, FramingHost frameHost)
        {
            // This all-zero box is returned when ProfileCurve is null or any step throws.
            var resultBox = new OrientedXYZBox(XYZ.Zero, XYZ.Zero, XYZ.Zero, XYZ.Zero, boxFacingDirection, direction, false);

            try
            {
                if (ProfileCurve != null)
                {
                    var dir = direction;
                    var start = ProfileCurve.GetStartPoint();
                    var end = ProfileCurve.GetEndPoint();

                    if (frameHost.ParentHost is Wall)
                    {
                        // Up and left both sit at the start side shifted by -width/2 along dir,
                        // and differ only in which way they are pushed across. Down and right do
                        // the same at the end with +width/2. Example: width 4 gives a shift of ±2
                        // along dir and ±10 across.
                        var perkUp = dir.CrossProduct(XYZ.BasisZ);

                        var up = PointUtils.GetXYZWithZ(start,1500).Add(dir*(-width/2)).Add(perkUp*10);
                        var down = PointUtils.GetXYZWithZ(end,-1500).Add(dir*(width/2)).Add(perkUp.Negate()*10);

                        var left = PointUtils.GetXYZWithZ(start, 1500).Add(dir*(-width/2)).Add(perkUp.Negate()*10);
                        var right = PointUtils.GetXYZWithZ(end, -1500).Add(dir*(width/2)).Add(perkUp*10);
                        resultBox = new OrientedXYZBox(up, down, left, right, boxFacingDirection, dir, false);
                    }
                    else
                    {
                        // For hosts that are not walls, the cross direction comes from the host
                        // normal instead of world Z. The points are moved along the start-to-end
                        // vector instead of being set in Z.
                        var perkUp = dir.CrossProduct(frameHost.ParentHost.GetHostObjectNormal());
                        var wallVec = VectorUtils.GetVector(start, end);

                        var up = (start + wallVec*1500).Add(dir*(-width/2)).Add(perkUp*10);
                        var down = (end + wallVec*(-1500)).Add(dir*(width/2)).Add(perkUp.Negate()*10);

                        var left = (start + wallVec*1500).Add(dir*(-width/2)).Add(perkUp.Negate()*10);
                        var right = (end + wallVec*(-1500)).Add(dir*(width/2)).Add(perkUp*10);
                        resultBox = new OrientedXYZBox(up, down, left, right, boxFacingDirection, dir, false);
                    }
                }
            }
            catch
            {
            }

            return resultBox;
        }

        /// <summary>
        ///     Sets the side parameter to beam.
        /// </summary>
        /// <param name="beam">The beam.</param>
        public void SetSideParameterToBeam(Element beam)
        {
            try
            {
                // Errors are swallowed, so the beam may be left with its previous flags.
                SetSideParameterToBeam(beam, Side);
            }
            catch
            {
            }
        }

        /// <summary>
        ///     Sets the side parameter to beam.
        /// </summary>
        /// <param name="beam">The beam.</param>
        /// <param name="side"></param>
        public void SetNoharaSideParameterToBeam(Element beam, FrameSide side)
        {
            try
            {
                // Gives the same flag pair as SetSideParameterToBeam(beam, side). This instance's
                // Side is not read.
                if (beam != null)
                {
                    beam.SetParameterValue(GLOBAL_PARAMETERS.LEFT_SIDE, side == FrameSide.Left);
                    beam.SetParameterValue(GLOBAL_PARAMETERS.RIGHT_SIDE, side == FrameSide.Right);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        ///     Determines whether the beam has the side parameter set.
        /// </summary>
        /// <param name="beam">The beam.</param>
        public static bool HasSide(Element beam, FrameSide side)
        {
            // Any side other than Right reads the left flag.
            if (side == FrameSide.Right)
            {
                return beam.GetParameterValueAsBooleanNotNullable(GLOBAL_PARAMETERS.RIGHT_SIDE);
            }
            return beam.GetParameterValueAsBooleanNotNullable(GLOBAL_PARAMETERS.LEFT_SIDE);
        }

        /// <summary>
        ///     Sets the side parameter to beam.
        /// </summary>
        /// <param name="beam">The beam.</param>
        public static void SetSideParameterToBeam(Element beam, FrameSide side)
        {
            try
            {
                if (beam != null)
                {
                    // Exactly one flag is set for Left or Right. Both are cleared for any other
                    // value.
                    if (side == FrameSide.Left)
                    {
                        beam.SetParameterValue(GLOBAL_PARAMETERS.LEFT_SIDE, true);
                        beam.SetParameterValue(GLOBAL_PARAMETERS.RIGHT_SIDE, false);
                    }
                    else if (side == FrameSide.Right)
                    {
                        beam.SetParameterValue(GLOBAL_PARAMETERS.LEFT_SIDE, false);
                        beam.SetParameterValue(GLOBAL_PARAMETERS.RIGHT_SIDE, true);
                    }
                    else
                    {
                        beam.SetParameterValue(GLOBAL_PARAMETERS.LEFT_SIDE, false);
                        beam.SetParameterValue(GLOBAL_PARAMETERS.RIGHT_SIDE, false);
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        ///     Determines whether [has framing beams] [the specified x].
        /// </summary>
        /// <param name="x">The x.</param>
        /// <returns>
        ///     <c>true</c> if [has framing beams] [the specified x]; otherwise, <c>false</c>.
        /// </returns>
        public static bool HasFramingBeams(VerticalFrameSegment x)
        {

            // x must not be null. A null ProfileCurve counts as having no beams.
            return x.ProfileCurve != null && x.ProfileCurve.HasFramingBeams();
        }

        /// <summary>
        ///     Gets all beams.
        /// </summary>
        /// <param name="doc">The document.</param>
        /// <returns></returns>
        public List<FamilyInstance> GetAllBeams(Document doc)
        {
            if (ProfileCurve != null)
            {
                // Never returns null: a missing ProfileCurve gives an empty list.
                return ProfileCurve.GetAllBeams(doc, true);
            }
            return new List<FamilyInstance>();
        }

        /// <summary>
        ///     Removes the all beams.
        /// </summary>
        /// <param name="doc">The document.</param>
        public void RemoveAllBeams(Document doc)
        {
            ProfileCurve?.RemoveAllBeams(doc);
        }

        public FamilyInstance GetFirstFramingBeam(Document doc)
        {
            if (ProfileCurve != null && ProfileCurve.HasFramingBeams())
            {
                try
                {
                    // Only the first manager entry is used. A failed lookup or a
                    // non-FamilyInstance result gives null.
                    return ProfileCurve.FramingBeamsMngr.FramingBeams[0].GetBeam(doc) as FamilyInstance;

                }
                catch
                {
                }
            }

            return null;
        }
        
        /// <summary>
        ///     Gets the length of cut lenght of this stud
        /// </summary>
        /// <param name="length">The length.</param>
        /// <param name="frame">The wall frame.</param>
        /// <param name="doc">The document.</param>
        /// <returns></returns>
        public double GetCutLength(double length, TotalFrame frame, Document doc)
        {
            // Takes half of the last connectable flange off the length, for each of the top and
            // bottom plates that have beams. Example: a length of 100 with a top flange of 4 and a
            // bottom flange of 2 gives 100 - 2 - 1 = 97. If an exception occurs partway, the
            // length is returned with only the deductions made so far.
            try
            {
                var topSegment = frame.FindTopProfileSegment(TopUID);
                if (topSegment != null && topSegment.ProfileCurve != null &&
                    topSegment.ProfileCurve.HasFramingBeams())
                {
                    length -= PlateFrameExtensionUtils.GetLastConnectableElementFlangeTopPlate(frame, topSegment, doc, true) / 2;
                }

                var bottomSegment = frame.FindBottomProfileSegment(BottomUID);
                if (bottomSegment != null && bottomSegment.ProfileCurve != null &&
                    bottomSegment.ProfileCurve.HasFramingBeams())
                {
                    length -= BottomProfileInsertLineCalculator.GetLastConnectableElementFlange(frame, doc, bottomSegment, true) / 2;
                }
            }
            catch
            {
            }

            return length;
        }

        public bool IsBeamPresent(string uid)
        {
            return ProfileCurve != null && ProfileCurve.IsBeamPresent(uid);
        }


        

        protected bool Equals(VerticalFrameSegment other)
        {
            // Two segments with null UIDs compare equal.
            return string.Equals(UID, other.UID, StringComparison.OrdinalIgnoreCase);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            // The runtime types must match exactly, so an EndFrameSegment never equals a
            // VerticalFrameSegment with the same UID.
            if (obj.GetType() != GetType()) return false;
            return Equals((VerticalFrameSegment) obj);
        }

        public override int GetHashCode()
        {
            // Must stay consistent with Equals, so it uses the same ignore-case comparer. Because
            // UID is mutable, changing it while the segment is a key in a hashed collection
            // strands the entry.
            return UID != null ? StringComparer.OrdinalIgnoreCase.GetHashCode(UID) : 0;
        }


    }
}
