using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.Update;
using GarveDex.Revit.FramingExtensions4D.Classes.Selection;
using GarveDex.Revit.FramingExtensions4D.Forms;

namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Horizontal
{
    /// <summary>
    /// Changes the settings of an additional horizontal element of a frame in the configuration window.
    /// </summary>
    public static class AdditionalHorizontalElementModify
    {
        /// <summary>
        /// Shows the settings of the frame's additional horizontal element that the stud belongs to, titled by the
        /// caption; OK takes them in and updates the frame. Cancelled where the frame holds no additional horizontal
        /// element with the stud.
        /// </summary>
        public static Result PromptToAdditionalElement(WallAndFrames wallAndFrame, FamilyInstance selectedStud,
            MultiHostMiscServices.ModifyAdditionalCaptions captions, BeamTypesCahce beamCache, FrameHostType frameHostType)
        {
            var frame = wallAndFrame.Frames[0];
            var segment = frame.FindAnySegmentByBeamUid(selectedStud.UniqueId, out _) as ProfileSegment;
            var element = segment == null ? null : frame.FindAdditionalHorizontalBySegmentUid(segment.UID);
            if (element?.CreateData == null)
                return Result.Cancelled;
            ShowSettings(wallAndFrame, frame, element, selectedStud.Document, captions);
            return Result.Succeeded;
        }

        // the window (WPF) in a method of its own: the check above runs without loading it
        private static void ShowSettings(WallAndFrames wallAndFrame, TotalFrame frame, AdditionalHorizontalElement element, Document doc,
            MultiHostMiscServices.ModifyAdditionalCaptions captions) =>
            MainWindow.ShowToModify(doc, frame, captions.ModifyAdditionalHorizontal, (window, beamCache) => window.Init(element.CreateData, frame, doc, beamCache),
                () => FramingUpdater.GetUpdaterForFrame(wallAndFrame.FrameHost, frame).UpdateFrame(frame));
    }
}
