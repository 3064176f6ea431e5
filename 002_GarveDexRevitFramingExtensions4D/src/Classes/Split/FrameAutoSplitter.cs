using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using GarveDex.Geometry;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.Update;
using GarveDex.Revit.FramingExtensions4D.Classes.Selection;
using GarveDex.Revit.FramingExtensions4D.Classes.Split.PlateSplit;
using GarveDex.Revit.FramingExtensions4D.Classes.Split.StudSplit;
using GarveDex.Revit.FramingExtensions4D.Classes.Utils;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Split
{
    /// <summary>
    /// Splits the plates, noggings or studs of the picked frame, or of every frame of the document, where they are
    /// longer than the frame's tool settings allow; each frame whose splits changed is updated.
    /// </summary>
    public static class FrameAutoSplitter
    {
        /// <summary>
        /// Runs <paramref name="split"/> on each frame of the host of the element the user picks (of every framed host
        /// of the document with <paramref name="allFrames"/>) and updates the frames it changed; cancelled where the
        /// pick is cancelled.
        /// </summary>
        public static Result AutoSplit(UIDocument uiDoc, bool allFrames, Func<FramingHost, TotalFrame, bool> split)
        {
            var doc = uiDoc.Document;
            List<WallAndFrames> hosts;
            if (allFrames)
            {
                hosts = AllProjectFrames.GetAllFrameElements(doc).Select(ExtractFrameRelatedDataFromElement.GetFramedHostObjectFromStud)
                    .Where(x => x != null).GroupBy(x => x.UniqueId).Select(x => new WallAndFrames(x.First()) { Frames = TotalFrameUtils.GetTotalFramesFromElement(x.First()) })
                    .ToList();
            }
            else
            {
                var picked = WallStudSelectionManager.GetSingleFrameFromStud(uiDoc, out var element,
                    FramingLocalizationUtils.GetString("messageSelectStud", "Select a frame element"));
                if (picked == null)
                    return Result.Cancelled;
                hosts = new List<WallAndFrames> { picked };
            }

            foreach (var host in hosts)
            {
                foreach (var frame in host.Frames.Where(x => split(host.FrameHost, x)))
                    FramingUpdater.GetUpdaterForFrame(host.FrameHost, frame).UpdateFrame(frame);
            }

            return Result.Succeeded;
        }

        /// <summary>
        /// The frame's plates get the splits that <see cref="MinimalLengthOfLastPlateSplitter"/> computes by the
        /// maximum timber length, in place of the automatic plate splits it had (the plates laid whole of those first,
        /// so that they are measured whole).
        /// </summary>
        public static bool SplitPlates(FramingHost frameHost, TotalFrame frame)
        {
            var removed = frame.SplitsOfFrame.Splits.RemoveAll(x => x.GetSettingBool(SettingsConstants.SplitReasonIsAutoPlateSplitWithFreeDistance));
            if (removed > 0)
                WallFramingManager.GetFrameManager(frameHost, frame).LayAgain(null);
            var splits = new MinimalLengthOfLastPlateSplitter(WallFramingManager.GetFrameManager(frameHost, frame)).CalculateAutoSplitsOfPlates();
            frame.SplitsOfFrame.Splits.AddRange(splits);
            return removed > 0 || splits.Count > 0;
        }

        /// <summary>
        /// Each nogging beam of the frame's rows that is longer than <c>MaximumNoggingCutLength</c> is split anew from
        /// its start: where <c>SplitNoggingAtStud</c>, at the farthest stud within that length of the last split (at
        /// that length where no stud is), else at every that length.
        /// </summary>
        public static bool SplitNoggings(FramingHost frameHost, TotalFrame frame)
        {
            var tools = frame.CommonWallFrameInfo?.ToolsSettings;
            var maximum = tools?.MaximumNoggingCutLength ?? tools?.MaximumLegthOfTimber ?? 0;
            if (maximum <= 0)
                return false;
            var doc = frameHost.Document;
            var studs = tools.SplitNoggingAtStud ? Beams(doc, frame.GetVerticalSegmentsSortedFromStart(doc)) : new List<FamilyInstance>();
            var changed = false;
            foreach (var manager in frame.NoggingManagers?.Managers ?? new List<NoggingsManager>())
            {
                foreach (var nogging in manager.Noggings)
                {
                    var beams = nogging.ProfileCurve?.FramingBeamsMngr.FramingBeams ?? new List<FramingBeam>();
                    for (var number = 0; number < beams.Count; number++)
                    {
                        var beam = beams[number].GetBeam(doc);
                        var line = beam?.GetLocationCurveLineAsCopy();
                        if (line == null || line.Length <= maximum)
                            continue;
                        manager.RemoveSplits(manager.Noggings.IndexOf(nogging), number);
                        var start = line.GetEndPoint(0);
                        var crossing = studs.Select(x => (Stud: x, At: (x.GetLocationCurveLineAsCopy().GetEndPoint(0) - start).DotProduct(line.Direction)))
                            .Where(x => x.At > 0 && x.At < line.Length).OrderBy(x => x.At).ToList();
                        for (var last = 0.0; line.Length - last > maximum;)
                        {
                            var stud = crossing.LastOrDefault(x => x.At > last && x.At <= last + maximum);
                            last = stud.Stud == null ? last + maximum : stud.At;
                            TopBottomPlateSplitManager.SplitNoggingAt(frameHost, manager, nogging, beam, number, start + line.Direction.Multiply(last), stud.Stud?.UniqueId);
                        }
                        changed = true;
                    }
                }
            }

            return changed;
        }

        /// <summary>
        /// Each stud of the frame that is longer than the maximum timber length is split anew at every that length
        /// from its bottom, with the frame's <c>SplitStudGap</c>.
        /// </summary>
        public static bool SplitStuds(FramingHost frameHost, TotalFrame frame)
        {
            var tools = frame.CommonWallFrameInfo?.ToolsSettings;
            var maximum = tools?.MaximumLegthOfTimber ?? 0;
            if (maximum <= 0)
                return false;
            var changed = false;
            foreach (var stud in Beams(frameHost.Document, frame.GetVerticalSegmentsSortedFromStart(frameHost.Document)))
            {
                var line = stud.GetLocationCurveLineAsCopy();
                if (line == null || line.Length <= maximum)
                    continue;
                StudSplitManager.RemoveSplits(frame, stud);
                for (var at = maximum; at < line.Length; at += maximum)
                    StudSplitManager.AddSplit(frameHost, frame, stud, line.GetEndPoint(0) + line.Direction.Multiply(at), tools.SplitStudGap);
                changed = true;
            }

            return changed;
        }

        private static List<FamilyInstance> Beams(Document doc, IEnumerable<VerticalFrameSegment> segments) =>
            segments.Where(x => x.ProfileCurve != null).SelectMany(x => x.ProfileCurve.FramingBeamsMngr.FramingBeams)
                .Select(x => x.GetBeam(doc)).OfType<FamilyInstance>().ToList();
    }
}
