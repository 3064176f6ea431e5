/*
 * Merges the sub-parts of a sheeting part into larger parts in repeated rounds, either stacking
 * bottom to top or joining left to right. Each round rebuilds profile infos for the parent's
 * current parts and sorts them along the merge direction. It then pairs parts whose touching edges
 * coincide and whose combined size the sheet dimensions allow, and asks Revit to create the merged
 * parts. Rounds repeat, with a commit after each, until a round creates nothing. The frame vectors
 * and the profile list are fields overwritten every round, so a round's methods must run after
 * InitPartInfos in the same call.
 */
using GarveDex.CollectionExtensions;
using GarveDex.Common;
using GarveDex.ElementUtils;
using GarveDex.ElementUtils.PartUtilities;
using GarveDex.Geometry;
using GarveDex.Geometry.Comparers;
using GarveDex.Geometry.DataClasses;
using GarveDex.Geometry.Extensions;
using GarveDex.GeometryAnalyzer.Analyzers;
using GarveDex.Revit.Extentions.InsertElements;
using GarveDex.Revit.FramingExtensions4D.Classes.Profile;
using GarveDex.Revit.FramingExtensions4D.Classes.Utils;
using GarveDex.Wpf.Extensions;
using Autodesk.Revit.DB;
using Autodesk.Revit.Exceptions;
using System;
using System.Collections.Generic;
using System.Linq;
using GarveDex.Revit.FramingExtensions4D.Forms.PartConfiguration.VM;
using GarveDex.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.SheetingDimensions;
using GarveDex.WorkshopDrawings.Model;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Parts.Merge
{
    public class PartsMerger
    {
        /// <summary>
        /// Frame vectors of the current round; InitPartInfos reads their normal and in-plane
        /// directions to pick front faces and build profiles.
        /// </summary>
        FrameVectors _frameVectors;

        /// <summary>
        /// Rebuilt by InitPartInfos and then replaced by its sorted copy, so it only ever holds the
        /// current round's parts.
        /// </summary>
        List<MergablePartInfo> _partInfos = new List<MergablePartInfo>();

        public PartsMerger()
        {
        }

        /// <summary>
        /// The merge type picks the direction order; a type matching no branch, such as None,
        /// merges nothing. In the two-direction cases the first direction's rounds are committed
        /// before the second direction reads the parent's parts again.
        /// </summary>
        public void Merge(Part sheetingPart, SheetDimensions sheetDimensions, FrameVectors frameVectors, PartMergeType mergeType)
        {
            if (mergeType == PartMergeType.HorizontalFirstVerticalSecond)
            {
                MergePartsLeftToRightNRounds(sheetingPart, sheetDimensions, frameVectors);
                GlobalTransaction.CommitTransactionWallPlus();
                MergePartsBottomToTopNRounds(sheetingPart, sheetDimensions, frameVectors);
            }
            else if (mergeType == PartMergeType.VerticalFirstHorizontalSecond)
            {
                MergePartsBottomToTopNRounds(sheetingPart, sheetDimensions, frameVectors);
                GlobalTransaction.CommitTransactionWallPlus();
                MergePartsLeftToRightNRounds(sheetingPart, sheetDimensions, frameVectors);
            }
            else if (mergeType == PartMergeType.VerticallyOnly)
            {
                MergePartsBottomToTopNRounds(sheetingPart, sheetDimensions, frameVectors);
            }
            else if (mergeType == PartMergeType.HorizontallyOnly)
            {
                MergePartsLeftToRightNRounds(sheetingPart, sheetDimensions, frameVectors);
            }
        }

        /// <summary>
        /// Stops at the first round that creates no merged part. An exception from a round also
        /// ends the rounds silently, and that round's uncommitted work is left to the caller's
        /// transaction.
        /// </summary>
        public void MergePartsBottomToTopNRounds(Part parentPart, SheetDimensions sheetDimensions, FrameVectors frameVectors)
        {
            try
            {
                while (MergePartsBottomToTop(parentPart, sheetDimensions, frameVectors))
                {
                    GlobalTransaction.CommitTransactionWallPlus();
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// A greedy single pass. For example, with two stacked parts of heights 1.2 and 1.2 and
        /// lengths 2.5 and 2.4, the candidate size is 2.4 wide by 2.5 long. The pair is grouped
        /// only if the sheet dimensions allow that size. Returns whether Revit created at least one
        /// merged part.
        /// </summary>
        public bool MergePartsBottomToTop(Part parentPart, SheetDimensions sheetDimensions, FrameVectors frameVectors)
        {
            // Created outside the try, so pairs collected before an exception are still handed to
            // Revit on return.
            PartsToMerge _merge = new PartsToMerge();
            try
            {
                _frameVectors = frameVectors;
                InitPartInfos(parentPart);
                XYZ_ByDirectionComparer comparer = new XYZ_ByDirectionComparer(frameVectors.BottomToTop);
                // Parts are ordered by the first end point of their first bottom curve, compared
                // along the bottom-to-top direction. A part is then only tested against parts
                // sorted after it.
                _partInfos = _partInfos.OrderBy(x => CurveUtils.GetEndPoint(x.PartProfile.BottomCurves.First(), 0), comparer).ToList();

                // A part already in a group is skipped on either side, and the inner loop stops
                // after the first accepted partner. Every group formed in one round therefore has
                // exactly two parts, and longer stacks build up over later rounds.
                for (int i = 0; i < _partInfos.Count - 1; i++)
                {
                    MergablePartInfo current = _partInfos[i];
                    if (_merge.IsAlreadyInMerge(current.Part.Id))
                    {
                        continue;
                    }

                    for (int j = i + 1; j < _partInfos.Count; j++)
                    {
                        MergablePartInfo next = _partInfos[j];
                        if (_merge.IsAlreadyInMerge(next.Part.Id) ||
                            !current.CanMergePartOnTop(next))
                        {
                            continue;
                        }

                        // Stacking adds the two heights and keeps the larger length.
                        double outerWidth = current.Part.GetPartHeight() + next.Part.GetPartHeight();
                        double outerLength = Math.Max(current.Part.GetPartLength(), next.Part.GetPartLength());

                        // A pair too large for the sheet is skipped, and the search goes on with
                        // later parts for the same current part.
                        if (sheetDimensions.AllowsDimensions(outerWidth, outerLength) == false)
                        {
                            continue;
                        }

                        _merge.MergeParts(current.Part.Id, next.Part.Id);
                        break;
                    }
                }
            }
            catch
            {
            }
            return _merge.MergePartsRevit(parentPart.Document);
        }

        public void MergePartsLeftToRightNRounds(Part parentPart, SheetDimensions sheetDimensions, FrameVectors frameVectors)
        {
            try
            {
                while (MergePartsLeftToRight(parentPart, sheetDimensions, frameVectors))
                {
                    GlobalTransaction.CommitTransactionWallPlus();
                }

            }
            catch
            {
            }
        }

        /// <summary>
        /// Mirrors the bottom-to-top pass for side-by-side merging. It has no try of its own, so an
        /// exception discards the round's pairs and reaches the rounds loop's catch, which ends
        /// merging in this direction.
        /// </summary>
        public bool MergePartsLeftToRight(Part parentPart, SheetDimensions sheetDimensions, FrameVectors frameVectors)
        {
            _frameVectors = frameVectors;

            InitPartInfos(parentPart);
            XYZ_ByDirectionComparer comparer = new XYZ_ByDirectionComparer(frameVectors.LeftToRight);
            // Sorting still keys on the bottom curve's first end point, now compared along the
            // left-to-right direction.
            _partInfos = _partInfos.OrderBy(x => CurveUtils.GetEndPoint(x.PartProfile.BottomCurves.First(), 0), comparer).ToList();
            PartsToMerge _merge = new PartsToMerge();

            for (int i = 0; i < _partInfos.Count - 1; i++)
            {
                MergablePartInfo current = _partInfos[i];
                if (_merge.IsAlreadyInMerge(current.Part.Id))
                {
                    continue;
                }

                for (int j = i + 1; j < _partInfos.Count; j++)
                {
                    MergablePartInfo next = _partInfos[j];
                    if (_merge.IsAlreadyInMerge(next.Part.Id) ||
                        !current.CanMergePartOnSide(next))
                    {
                        continue;
                    }


                    // Side by side, the larger height is kept and the two lengths are added.
                    double outerWidth = Math.Max(current.Part.GetPartHeight(), next.Part.GetPartHeight());
                    double outerLength = current.Part.GetPartLength() + next.Part.GetPartLength();

                    if (sheetDimensions.AllowsDimensions(outerWidth, outerLength) == false)
                    {
                        continue;
                    }

                    _merge.MergeParts(current.Part.Id, next.Part.Id);
                    break;
                }
            }

            return _merge.MergePartsRevit(parentPart.Document);
        }

        /// <summary>
        /// Parts reported as built in place are left out. Parts whose front-face profile comes back
        /// null are also left out, so neither kind is ever merged.
        /// </summary>
        private void InitPartInfos(Part parentPart)
        {
            _partInfos = new List<MergablePartInfo>();

            foreach (var part in PartUtilities.GetAllParts(parentPart))
            {
                if (BeamCreator.IsBuildInPlace(part))
                {
                    continue;
                }

                // The front face is chosen among all faces of the part using the frame normal.
                var outerShell = PartUtilities.GetPartFrontFace(FaceUtils.GetFacesAll(part, out Transform transform, true, false), transform, _frameVectors.Normal);
                var partProfile = outerShell.GetFaceProfileModel(_frameVectors.LeftToRight, _frameVectors.BottomToTop);

                if (partProfile != null)
                {
                    _partInfos.Add(new MergablePartInfo(part, partProfile));
                }
            }

        }
    }

}
