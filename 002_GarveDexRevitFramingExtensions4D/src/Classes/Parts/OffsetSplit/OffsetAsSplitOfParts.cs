/*
 * Trims a sheathing part by splitting it along lines offset inward from its horizontal top and
 * bottom edges and from its sloped top and bottom edges, using offsets from the sheathing layout.
 * It then returns the piece that remains as the main part. Each splitting line is paired with a
 * plane whose normal faces opposite to the line's offset direction. After the split,
 * GetMainPartAfterSplitOff uses these planes to tell split-off pieces from the kept piece.
 * Split-off pieces are hidden unless the layout says to keep them. ApplyOffsetAsCutOff must
 * therefore build the planes and curves together, in matching order.
 */
using GarveDex.CollectionExtensions;
using GarveDex.ElementUtils;
using GarveDex.ElementUtils.GeometryUtils;
using GarveDex.ElementUtils.PartUtilities;
using GarveDex.Geometry;
using GarveDex.Geometry.DataClasses;
using GarveDex.Geometry.Extensions;
using GarveDex.GeometryAnalyzer.Analyzers;
using GarveDex.GeometryAnalyzer.ValueObjects;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using GarveDex.Revit.FramingExtensions4D.Classes.Parts.Split.Strategies;
using GarveDex.Revit.FramingExtensions4D.Classes.Profile;
using GarveDex.Revit.FramingExtensions4D.Forms.PartConfiguration.Model;
using GarveDex.Utilities;
using GarveDex.WorkshopDrawings.Model;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Parts.OffsetSplit
{
    public class OffsetAsSplitOfParts
    {
        private readonly FrameVectorBase _fv;
        private readonly FramingHost _frameHost;

        public OffsetAsSplitOfParts(FramingHost frameHost)
        {
            _frameHost = frameHost;
            _fv = _frameHost.Fv;
        }

        /// <summary>
        /// Returns the input part when it is null, when no offset produces a cut, or when an
        /// exception occurs before the split. After a split it returns the main piece, or the input
        /// part if no piece is found and the input is still a valid element.
        /// </summary>
        public Part ApplyOffsetAsCutOff(Part part, SheathingLayout sheathingLayout)
        {
            Part p = part; // asume part was as is
            // True only between the split and finding the main piece. The exception filter lets an
            // exception in that window propagate instead of returning the unsplit input.
            bool splitWithoutMainPart = false;

            try
            {
                if (part != null)
                {
                    List<Curve> profile = PartAnalyzer.GetPartProfile(part, _fv, out List<List<Curve>> dummy);
                    var box = profile.GetEndPoints().GetFromPointsByDirection(_fv.BottomToTop, _fv.LeftToRight);

                    List<SplittingCurve> splittingCurves = new List<SplittingCurve>();

                    double topOffOffset = sheathingLayout.TopSplitOffOffset;
                    double bottomOffOffset = sheathingLayout.BottomSplitOffOffset;

                    double topSlopedOffOffset = sheathingLayout.TopSlopedSplitOffOffset;
                    double bottomSlopedOffOffset = sheathingLayout.BottomSlopedSplitOffOffset;

                    List<Plane> separationPlanes = new List<Plane>();

                    var pc = ProfileCurveModelAnalyzer.GetProfileCurveModel(profile.ConvertToArray(), null, _fv.LeftToRight, _fv.BottomToTop);

                    // A curve counts as sloped when its direction is not parallel, in either
                    // sense, to the left-to-right vector.
                    Predicate<Curve> isSloped = (curve) => { return !VectorUtils.IsVectorsEqualAnySide(VectorUtils.GetVectorOfCurve(curve), _fv?.LeftToRight); };

                    List<Curve> topSloped = pc.TopCurves.FindAll(x => isSloped(x));
                    List<Curve> bottomSloped = pc.BottomCurves.FindAll(x => isSloped(x));

                    // top split
                    if (!topOffOffset.IsZero() && pc.TopCurves.Count != topSloped.Count)
                    {
                        // This split runs only for a nonzero offset when at least one top curve is
                        // horizontal. If the box top lies at 3.0 along bottom-to-top and the
                        // offset is 0.1, the cut lies at 2.9 and spans the box width.
                        XYZ topOffLinePoint = (box.Height.Plane2.Origin + _fv.BottomToTop.Negate() * topOffOffset);
                        Line topOffLine = box.Width.GetLineBetweenBounds(topOffLinePoint);

                        // The normal points up, so pieces reaching above this cut count as split
                        // off.
                        separationPlanes.Add(Plane.CreateByNormalAndOrigin(_fv.BottomToTop, topOffLinePoint));
                        splittingCurves.Add(new SplittingCurve(topOffLine, string.Empty));
                    }

                    // bottom split
                    if (!bottomOffOffset.IsZero() && pc.BottomCurves.Count != bottomSloped.Count)
                    {
                        // Mirror of the top split: the point moves up from the bottom bound, and
                        // the plane normal points down.
                        XYZ bottomOffLinePoint = (box.Height.Plane1.Origin + _fv.BottomToTop * bottomOffOffset);
                        Line bottomOffLine = box.Width.GetLineBetweenBounds(bottomOffLinePoint);

                        separationPlanes.Add(Plane.CreateByNormalAndOrigin(_fv.BottomToTop.Negate(), bottomOffLinePoint));
                        splittingCurves.Add(new SplittingCurve(bottomOffLine, string.Empty));
                    }

                    // top slope
                    if (!topSlopedOffOffset.IsZero())
                    {
                        foreach (Line item in topSloped)
                        {
                            // The vector in the face plane perpendicular to the slope gives the
                            // offset direction. The moved line is clipped or extended to the box,
                            // and a null result, for instance when no segment lies in the box,
                            // adds no cut.
                            var normalToSlope = VectorUtils.GetVectorOfCurve(item).CrossProduct(_fv.Normal).Normalize();
                            var mLine = item.MoveLine(normalToSlope * topSlopedOffOffset);
                            var split = box.ClipExtendToBounds(mLine);

                            if (split != null)
                            {
                                // The clipped line is lengthened by LengthenLine(2.0). Its middle
                                // point becomes the origin of the separation plane.
                                split = split.LengthenLine(2.0);
                                separationPlanes.Add(Plane.CreateByNormalAndOrigin(normalToSlope.Negate(), split.GetMiddlePointOfCurve()));
                                splittingCurves.Add(new SplittingCurve(split, string.Empty));
                            }
                        }
                    }

                    // bottom slope
                    if (!bottomSlopedOffOffset.IsZero())
                    {
                        foreach (Line item in bottomSloped)
                        {
                            // For bottom slopes the perpendicular is negated relative to the
                            // top-slope case, and the plane normal is again its opposite.
                            var normalToSlope = VectorUtils.GetVectorOfCurve(item).CrossProduct(_fv.Normal).Negate().Normalize();
                            var mLine = item.MoveLine(normalToSlope * bottomSlopedOffOffset);
                            var split = box.ClipExtendToBounds(mLine);

                            if (split != null)
                            {
                                split = split.LengthenLine(2.0);
                                separationPlanes.Add(Plane.CreateByNormalAndOrigin(normalToSlope.Negate(), split.GetMiddlePointOfCurve()));
                                splittingCurves.Add(new SplittingCurve(split, string.Empty));
                            }
                        }
                    }

                    // With no cuts collected the part is left untouched and returned as is.
                    if (splittingCurves.Any()) // just to make sure that we have some splitting to do
                    {
                        var partSplitter = new SinglePartSplitter(_frameHost);
                        partSplitter.Split(part, splittingCurves);
                        splitWithoutMainPart = true;

                        // find the correct part
                        List<Part> splitOffParts;
                        // All parts now derived from the original are searched for the piece on
                        // the kept side of every plane.
                        p = GetMainPartAfterSplitOff(part.GetAllParts(), separationPlanes, out splitOffParts);
                        splitWithoutMainPart = false;
                        if (!sheathingLayout.DoNotExcludeSplitOffParts)
                        {
                            splitOffParts.ForEach(p => PartUtilities.HidePart(p, true));
                        }

                        // Regenerates the document after splitting and hiding.
                        DocumentRefreshUtils.RegenerateDocument(_frameHost.Document);

                        if (p == null && part.IsValidElement())
                        {
                            p = part;
                        }
                    }
                }
            }
            catch when (!splitWithoutMainPart)
            {
            }

            return p;
        }

        /// <summary>
        /// A single resulting part is taken as the main part. Otherwise a part is split off when,
        /// for any plane, the vector from the plane origin to the start point of one of its profile
        /// curves points to the normal's side. A part can be listed once per plane it crosses.
        /// </summary>
        private Part GetMainPartAfterSplitOff(List<Part> allParts, List<Plane> splitOffPlanes, out List<Part> splitOffParts)
        {
            splitOffParts = new List<Part>();
            if (allParts.Count == 1)
            {
                return allParts.FirstOrDefault();
            }

            var partCatalog = allParts.Select(x => new { Part = x, Profile = PartAnalyzer.GetPartProfile(x, _fv, out List<List<Curve>> dummy) }).ToList();

            foreach (Plane splitOffPlane in splitOffPlanes)
            {
                splitOffParts.AddRange(partCatalog.FindAll(x => x.Profile.Any(c => VectorUtils.IsVectorPointingToSide(VectorUtils.GetVector(splitOffPlane.Origin, c.GetEndPoint(0)), splitOffPlane.Normal)))
                    .Select(x => x.Part));
            }

            // The first part not flagged is the main part. If every part is flagged, the first
            // part is returned so the caller still gets a piece.
            return allParts.Except(splitOffParts).FirstOrDefault() ?? allParts.FirstOrDefault();
        }
    }
}
