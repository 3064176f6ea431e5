using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using GarveDex.ElementUtils;
using GarveDex.Geometry;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.Update;
using GarveDex.Revit.FramingExtensions4D.Classes.Profile;
using GarveDex.Revit.FramingExtensions4D.Classes.Selection;
using GarveDex.Revit.FramingExtensions4D.Classes.Selection.ChooseFrames;
using GarveDex.Revit.FramingExtensions4D.Classes.Utils;
using GarveDex.Revit.FramingExtensions4D.Forms;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Split.StudSplit
{
    /// <summary>
    /// Splits a frame's studs (stored in the frame's <see cref="FrameSplits.StudSplits"/>, the frame then updated) and
    /// removes those splits again, as <see cref="TopBottomPlateSplitManager"/> does for plates.
    /// </summary>
    public static class StudSplitManager
    {
        /// <summary>
        /// A stud the user picks is split where it is picked, with the gap that the split settings' dialog shows (the
        /// frame's <c>SplitStudGap</c> to start with). Cancelled where no stud is picked or the dialog is not confirmed.
        /// </summary>
        public static Result PromptToSplitStud(UIDocument uiDoc)
        {
            var stud = StudSelectionManager.GetSingleStud(uiDoc, new VerticalJoistOrStudLineSelectionFilter(uiDoc.Document), out var point,
                FramingLocalizationUtils.GetString("messageSelectStud", "Select a stud"));
            var wallWithFrame = stud == null || point == null ? null : ExtractFrameRelatedDataFromElement.GetSingleWallAndFrameFromStud(stud);
            if (wallWithFrame == null)
                return Result.Cancelled;
            var frame = wallWithFrame.Frames[0];
            var settings = new StudSplitSettings { Gap = frame.CommonWallFrameInfo.ToolsSettings.SplitStudGap };
            if (!ShowSettings(settings, frame, uiDoc.Document))
                return Result.Cancelled;
            AddSplit(wallWithFrame.FrameHost, frame, stud, point, settings.Gap);
            FramingUpdater.GetUpdaterForFrame(wallWithFrame.FrameHost, frame).UpdateFrame(frame);
            return Result.Succeeded;
        }

        // the dialog (WPF) in a method of its own: the picks before it run without loading it
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool ShowSettings(StudSplitSettings settings, TotalFrame frame, Document doc)
        {
            var window = new MainWindow(GLOBAL_STATE.FRAME_HOST_TYPE, MainWindowType.Other);
            var caption = FramingLocalizationUtils.GetString("cPromtToSplitStud", "Split stud");
            window.Init(settings, frame, doc, caption);
            window.SetTitle(caption, doc, frame);
            var confirmed = false;
            window.buttonOk.Click += (sender, args) =>
            {
                confirmed = true;
                window.Close();
            };
            window.ShowDialog();
            return confirmed;
        }

        /// <summary>
        /// Stores a split of the stud on the frame at the point projected on its line: a plane across the stud there,
        /// the stud's unique id, the point and the gap left between the two parts.
        /// </summary>
        public static SegmentSplitInfo AddSplit(FramingHost frameHost, TotalFrame frame, FamilyInstance stud, XYZ point, double gap)
        {
            var line = stud.GetLocationCurveLineAsCopy();
            var at = line.Project(point).XYZPoint;
            var split = new SegmentSplitInfo
            {
                SplitPlateType = SplitPlateTypes.OneWithNumber,
                SplitPlane = new FrameDatumPlane(frameHost, PlaneUtils.NewPlane(line.Direction, at))
            };
            split.Settings.Add(SettingsConstants.SplitingStudUID, stud.UniqueId);
            split.Settings.Add(SettingsConstants.SplitStudGap, gap);
            split.SetSerializedSetting(SettingsConstants.SplitPoint, new GarveDex.Revit.Extentions.Serialization.XYZ(at));
            frame.SplitsOfFrame.StudSplits.Splits.Add(split);
            return split;
        }

        /// <summary>Removes the stored splits of the stud (of the stud it is a piece of) from the frame; true where it had any.</summary>
        public static bool RemoveSplits(TotalFrame frame, Element stud)
        {
            var beam = (frame.FindAnySegmentByBeamUid(stud.UniqueId, out _) as VerticalFrameSegment)?.ProfileCurve?.FramingBeamsMngr.Find(stud.UniqueId);
            return frame.SplitsOfFrame.StudSplits.Splits.RemoveAll(x => x.GetSetting(SettingsConstants.SplitingStudUID, out string uid)
                                                                        && (uid == stud.UniqueId || beam?.Holds(uid) == true)) > 0;
        }

        /// <summary>
        /// The splits of the selected (else picked) studs are removed and each frame that had any is updated;
        /// cancelled where no stud is selected or picked.
        /// </summary>
        public static Result PromptToDeleteStudSplits(UIDocument uiDoc)
        {
            var studs = SelectionUtils.GetPreSelectedOrSelectWithHighlighting(uiDoc, ObjectType.Element,
                new VerticalJoistOrStudLineSelectionFilter(uiDoc.Document), FramingLocalizationUtils.GetString("messageSelectSplitElements", "Select split elements"));
            if (studs.Count == 0)
                return Result.Cancelled;
            foreach (var inFrame in studs.Select(x => (Stud: x, Frame: ExtractFrameRelatedDataFromElement.GetSingleWallAndFrameFromStud(x)))
                         .Where(x => x.Frame != null).GroupBy(x => x.Frame.FrameHost.UniqueId + "|" + x.Frame.Frames[0].LayerInfo?.Number))
            {
                var wallWithFrame = inFrame.First().Frame;
                var frame = wallWithFrame.Frames[0];
                if (inFrame.Aggregate(false, (removed, x) => RemoveSplits(frame, x.Stud) | removed))
                    FramingUpdater.GetUpdaterForFrame(wallWithFrame.FrameHost, frame).UpdateFrame(frame);
            }

            return Result.Succeeded;
        }
    }
}
