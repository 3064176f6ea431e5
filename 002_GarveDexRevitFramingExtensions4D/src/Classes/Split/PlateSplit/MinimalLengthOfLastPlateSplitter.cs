/*
 * Places automatic splits along the top plates, bottom plates, top covers and bottom pads of a
 * wall frame, so that no piece is longer than the maximum timber length. It then moves the final
 * splits so the last piece is at least the minimal timber length. CalculateAutoSplitsOfPlates
 * reads the rows from the frame and asks AutoPlateSplitRowDirectionProvider which end each row
 * measures from. For each plate it calls CalculateAutoSplitInfo, which steps along the plate curve
 * and then hands the result to the rearranging method. One AutoSplitSettings object is shared, and
 * its SplitFromEndPoint is overwritten before each row's plates are processed, so this order of
 * steps matters.
 */
using System.Collections.Generic;
using System.Linq;
using GarveDex.Geometry;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing;
using GarveDex.Revit.FramingExtensions4D.Classes.Profile;
using GarveDex.Utilities;
using Autodesk.Revit.DB;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Split.PlateSplit {
    public class MinimalLengthOfLastPlateSplitter : IAutoPlateSplitter {
        private readonly WallFramingManager _frameManager;

        public MinimalLengthOfLastPlateSplitter(WallFramingManager frameManager) {
            _frameManager = frameManager;
        }

        /// <summary>
        /// Returns every split for every plate row. Each split is flagged SplitTop or SplitBottom
        /// so later code can tell which plates it belongs to.
        /// </summary>
        public List<SegmentSplitInfo> CalculateAutoSplitsOfPlates() {
            var ret = new List<SegmentSplitInfo>();
            try {
                var doc = _frameManager.FrameHost.Document;
                var frame = _frameManager.Frame;
                var tSetts = frame.CommonWallFrameInfo.ToolsSettings;
                // These settings use the ordinary maximum timber length and serve the top and
                // bottom plate rows.
                var autoSplitSettings = new AutoSplitSettings(tSetts);
                
                var topRows = frame.GetTopProfileBeamsInRows(doc);
                var bottomRows = frame.GetBottomProfileBeamsInRows(doc);
                var topCovers = frame.GetTopCoverBeamsInRows(doc);
                var bottomPads = frame.GetBottomPadBeamsInRows(doc);

                // The top and bottom plate counts drive the end choice for all four groups, the
                // covers and pads included.
                var topRowsCount = AutoPlateSplitRowDirectionProvider.GetRowCount(topRows);
                var bottomRowsCount = AutoPlateSplitRowDirectionProvider.GetRowCount(bottomRows);
                var rowDirectionProvider = new AutoPlateSplitRowDirectionProvider(tSetts, topRowsCount, bottomRowsCount);

                // Each tuple is one row: Item1 is its row index and Item2 holds the plates in
                // nested groups.
                foreach(var topPlt in topRows) {
                    // The shared settings are changed here, so every plate below in this row
                    // measures from the same end.
                    autoSplitSettings.SplitFromEndPoint = rowDirectionProvider.GetTopSplitFromEndPoint(topPlt.Item1);
                    foreach(var item in topPlt.Item2) {
                        foreach(var plate in item) {
                            var r = CalculateAutoSplitInfo(plate, autoSplitSettings, topPlt.Item1);
                            if(r.Any()) {
                                r.ForEach(x => x.Settings.Add(SettingsConstants.SplitTop, true));
                                ret.AddRange(r);
                            }
                        }
                    }
                }

                foreach(var bottomPlt in bottomRows) {
                    autoSplitSettings.SplitFromEndPoint = rowDirectionProvider.GetBottomSplitFromEndPoint(bottomPlt.Item1);
                    foreach(var item in bottomPlt.Item2) {
                        foreach(var plate in item) {
                            var r = CalculateAutoSplitInfo(plate, autoSplitSettings, bottomPlt.Item1);
                            if(r.Any()) {
                                r.ForEach(x => x.Settings.Add(SettingsConstants.SplitBottom, true));
                                ret.AddRange(r);
                            }
                        }
                    }
                }

                // A fresh settings object uses the cover/pad maximum length. Its SplitFromEndPoint
                // is 0 until each row below sets it.
                autoSplitSettings = new AutoSplitSettings(tSetts, true);

                // The offset is 1 whenever there are top plate rows. Adding 1 to the row index
                // flips the parity, so each cover row splits from the opposite end to the top
                // plate row with the same index.
                var topCoverPlateSplitOppositeOffset = rowDirectionProvider.GetTopCoverOppositeOffset();

                // top cover plates
                foreach(var topPlt in topCovers) {
                    // The shifted index only chooses the direction. The unshifted row index is
                    // still stored on the splits.
                    autoSplitSettings.SplitFromEndPoint = rowDirectionProvider.GetTopSplitFromEndPoint(topPlt.Item1 + topCoverPlateSplitOppositeOffset);
                    foreach(var item in topPlt.Item2) {
                        foreach(var plate in item) {
                            var r = CalculateAutoSplitInfo(plate, autoSplitSettings, topPlt.Item1);
                            if(r.Any()) {
                                r.ForEach(x => x.Settings.Add(SettingsConstants.SplitTop, true));
                                ret.AddRange(r);
                            }
                        }
                    }
                }

                // The offset depends on how many pad rows there are. An odd pad count flips every
                // pad row's end, and an even count leaves them unchanged.
                var bottomPadOppositeOffset = rowDirectionProvider.GetBottomPadOppositeOffset(bottomPads.Count);
                foreach(var bottomPlt in bottomPads) {
                    autoSplitSettings.SplitFromEndPoint = rowDirectionProvider.GetBottomSplitFromEndPoint(bottomPlt.Item1 + bottomPadOppositeOffset);
                    foreach(var item in bottomPlt.Item2) {
                        foreach(var plate in item) {
                            var r = CalculateAutoSplitInfo(plate, autoSplitSettings, bottomPlt.Item1);
                            if(r.Any()) {
                                r.ForEach(x => x.Settings.Add(SettingsConstants.SplitBottom, true));
                                ret.AddRange(r);
                            }
                        }
                    }
                }
            } catch {
                throw;
            }
            return ret;
        }

        /// <summary>
        /// Returns no splits when the extended plate fits within SplitLength. Any exception is
        /// swallowed, and the splits added before it are returned.
        /// </summary>
        private List<SegmentSplitInfo> CalculateAutoSplitInfo(FamilyInstance plate, AutoSplitSettings autoSplitSettings,  int rowNumber) {
            var ret = new List<SegmentSplitInfo>();
            try {
                var plateLc = LocationUtils.GetLocationCurveCurve(plate);
                var lengthener = new SplitPlateStartEndLengthener(plate);
                
                var lengthenStart = lengthener.GetStartLengthen();
                var lengthenEnd = lengthener.GetEndLengthen();
                // The plate's real timber length includes the extensions past both curve ends. For
                // example, a curve of 7.0 with extensions of 0.1 and 0.1 gives 7.2.
                var fullPltLength = plateLc.Length + lengthenStart + lengthenEnd;
                
                if(fullPltLength > autoSplitSettings.SplitLength) {
                    var splitFromPoint = autoSplitSettings.SplitFromEndPoint;
                    // The direction points from the chosen end toward the opposite end, which is
                    // index (splitFromPoint + 1) % 2.
                    var measureDirection = VectorUtils.GetVector(CurveUtils.GetEndPoint(plateLc, splitFromPoint), CurveUtils.GetEndPoint(plateLc, (splitFromPoint + 1) % 2));
                    var startLen = GetLengthenFromSplitEndPoint(lengthener, splitFromPoint);
                    var splitDir = measureDirection;
                    // Stepping starts at the chosen end pushed outward by that end's extension, so
                    // the first split lies SplitLength from the actual timber end.
                    var nxtSplit = CurveUtils.GetEndPoint(plateLc, splitFromPoint) + measureDirection.Negate() * startLen;
                    // With a zero or negative length the loop below would never leave the start
                    // point, so it is skipped.
                    if(DoubleUtilities.IsMoreThenZero(autoSplitSettings.SplitLength)) {
                        // A line perpendicular to the plate, lying in the frame plane, is used to
                        // project each stepped point onto the plate curve.
                        var findDir = VectorUtils.GetPerpendicularVectorToVectorInPlane(splitDir, _frameManager.Frame.CommonWallFrameInfo.FrameV.Normal);
                        do {
                            // For example, an extended length of 13 with a SplitLength of 6 gives
                            // candidates at 6, 12 and 18. The candidate at 18 misses the curve.
                            nxtSplit += splitDir * autoSplitSettings.SplitLength;
                            var isP = IntersectionUtils.GetIntersectPointFirst(plateLc, LineUtils.NewLineUnbound(nxtSplit, findDir));
                            // A candidate past the end of the plate has no intersection, which
                            // ends the stepping.
                            if(isP is null) {
                                break;
                            }
                            var newSplitInfo = CreateSplitInfo(isP, rowNumber);
                            ret.Add(newSplitInfo);
                        } while(ret.Count <= 50);
                        // The minimal-length fix runs only when at least one split exists.
                        if(ret.Any()) {
                            var mMinimalTimberLength = autoSplitSettings.MinimalTimberLength;
                            RearangeSplitsToAdhereToLastSplitMinimalDistaceSetting(ret, splitDir, mMinimalTimberLength, plateLc, rowNumber, lengthener, splitFromPoint);
                        }
                    }
                }
            } catch {
            }
            return ret;
        }

        /// <summary>
        /// Builds a split through the given point. It records the point in serialized form, the row
        /// index as PlateNumber, and both auto-split flags.
        /// </summary>
        private SegmentSplitInfo CreateSplitInfo(XYZ splitPoint, int rowNumber) {
            var splitInfo = new SegmentSplitInfo {
                SplitPlateType = SplitPlateTypes.All,
                SplitReason = SplitReasons.TopBottomPlateSplit,
                SplitPlane = new FrameDatumPlane(_frameManager.FrameHost, PlaneUtils.NewPlane(_frameManager.DatumPlane.LeftToRight, splitPoint))
            };
            splitInfo.Settings.Add(SettingsConstants.SplitReasonIsAutoPlateSplitWithFreeDistance, true);
            splitInfo.SetSerializedSetting(SettingsConstants.AutoPlateSplitWithFreeDistanceSplitPoint, new GarveDex.Revit.Extentions.Serialization.XYZ(splitPoint));
            splitInfo.Settings.Add(SettingsConstants.PlateNumber, rowNumber);
            splitInfo.Settings.Add(SettingsConstants.SplitReasonIsAutoPlateSplit, true);
            return splitInfo;
        }

        /// <summary>
        /// Index 0 returns the start extension. Any other value returns the end extension.
        /// </summary>
        private static double GetLengthenFromSplitEndPoint(SplitPlateStartEndLengthener lengthener, int splitFromEndPoint) {
            // start
            if(splitFromEndPoint == 0) {
                return lengthener.GetStartLengthen();
            }
            // end
            return lengthener.GetEndLengthen();

        }

        /// <summary>
        /// Makes sure the piece between the last split and the far timber end is at least
        /// minimalDistanceOfLastSplit. It removes and re-creates splits in the list in place.
        /// </summary>
        private void RearangeSplitsToAdhereToLastSplitMinimalDistaceSetting(List<SegmentSplitInfo> splits, XYZ measureDirection, double minimalDistanceOfLastSplit, Curve plateLc, int rowNumber, SplitPlateStartEndLengthener lengthener, int splitFromEndPoint) {
            var endOppFromSplitDir = (splitFromEndPoint + 1) % 2;

            var splitEndOppLen = GetLengthenFromSplitEndPoint(lengthener, splitFromEndPoint);
            var endOppLen = GetLengthenFromSplitEndPoint(lengthener, endOppFromSplitDir);

            // These two points are the extended timber ends: the far end pushed out by its
            // extension, and the chosen end pushed back by its own.
            var lastPointInMeasureDirection = CurveUtils.GetEndPoint(plateLc, endOppFromSplitDir) + measureDirection * endOppLen;
            var firstPointInSplitDirection = CurveUtils.GetEndPoint(plateLc, splitFromEndPoint) + measureDirection.Negate() * splitEndOppLen;
            // zoradit splity
            if(splits.Count > 1) {
                // Orders the splits by their distance from the first timber end along the
                // measuring direction, nearest first.
                splits.Sort((x, y) => {
                    // sort by ascending x (nearest point first)
                    var nxtPX = x.SplitPlane.FramePlane.Origin;
                    var nxtPY = y.SplitPlane.FramePlane.Origin;
                    return firstPointInSplitDirection.GetDistance(nxtPX, measureDirection, 0).CompareTo(firstPointInSplitDirection.GetDistance(nxtPY, measureDirection, 0));
                });
            }
            // fixniem posledny split aby splnal ze posledny plate segment musi byt minimalne dlzky... ... vymenit za posledny ktory vyhovuje patri y v 100% a vieme o tom ze je posledny prvok v ret v poradi (zoradeni) a ze je tam ukazuje smerom k hadnuttemu koncu (podla measureDirection)
            var lastSplitInfo = splits.LastOrDefault(x => VectorUtils.IsVectorPointingToSide(VectorUtils.GetVector(x.SplitPlane.FramePlane.Origin, lastPointInMeasureDirection), measureDirection));
            // For example, with a far end at 13, a minimum of 5 and splits at 6 and 12: the last
            // piece is 1, so the split at 12 is dropped and a new one goes at 8.
            if(lastSplitInfo != null && lastSplitInfo.SplitPlane.FramePlane.Origin.GetDistance(lastPointInMeasureDirection, measureDirection, 0) < minimalDistanceOfLastSplit) {
                splits.Remove(lastSplitInfo);
                var lastSplitPoint = lastPointInMeasureDirection + measureDirection.Negate() * minimalDistanceOfLastSplit;
                // The new point is used only if it still lies past the first timber end. Otherwise
                // the list keeps the earlier removal and nothing is added.
                if(VectorUtils.IsVectorPointingToSide(VectorUtils.GetVector(firstPointInSplitDirection, lastSplitPoint), measureDirection)) {
                    // Drops every split at or beyond the new last point, including any that
                    // coincide with it.
                    splits.RemoveAll(x => {
                        var v = VectorUtils.GetVector(x.SplitPlane.FramePlane.Origin, lastSplitPoint);
                        return !VectorUtils.IsVectorPointingToSide(v, measureDirection) || VectorUtils.IsVectorsEqual(v, XYZ.Zero); 
                    });
                    var lastSplitInfoNew = CreateSplitInfo(lastSplitPoint, rowNumber);
                    splits.Add(lastSplitInfoNew);
                    // If the split before the new one is now too close, another split is placed
                    // the minimum distance before it. In the example, the split at 6 is only 2
                    // from 8, so a split goes at 3 instead, leaving pieces of 3, 5 and 5.
                    if(splits.Count > 1 && DoubleUtilities.IsLessAndNotEqual(splits[splits.Count - 2].SplitPlane.FramePlane.Origin.GetDistance(lastSplitInfoNew.SplitPlane.FramePlane.Origin, minimalDistanceOfLastSplit), minimalDistanceOfLastSplit)) {
                        var beforeLastSplitPoint = lastSplitInfoNew.SplitPlane.FramePlane.Origin + measureDirection.Negate() * minimalDistanceOfLastSplit;
                        if(VectorUtils.IsVectorPointingToSide(VectorUtils.GetVector(firstPointInSplitDirection, beforeLastSplitPoint), measureDirection)) {
                            // The new last split is kept explicitly, because it lies beyond the
                            // before-last point and would otherwise match the removal test.
                            splits.RemoveAll(x => {
                                if(x == lastSplitInfoNew) {
                                    return false;
                                }
                                var v = VectorUtils.GetVector(x.SplitPlane.FramePlane.Origin, beforeLastSplitPoint);
                                return !VectorUtils.IsVectorPointingToSide(v, measureDirection) || VectorUtils.IsVectorsEqual(v, XYZ.Zero);
                            });
                            var beforeLastSplitInfoNew = CreateSplitInfo(beforeLastSplitPoint, rowNumber);
                            // The split is inserted before the last entry so the list stays
                            // ordered along the measuring direction.
                            splits.Insert(splits.Count - 1, beforeLastSplitInfoNew);
                        }
                    }
                }
            }
        }
    }
}
