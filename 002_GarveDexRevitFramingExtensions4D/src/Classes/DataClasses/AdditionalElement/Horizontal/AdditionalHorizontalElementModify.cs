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
            return ShowSettings(wallAndFrame, frame, element, selectedStud.Document, captions, beamCache, frameHostType);
        }

        // the window (WPF) in a method of its own: the check above runs without loading it
        private static Result ShowSettings(WallAndFrames wallAndFrame, TotalFrame frame, AdditionalHorizontalElement element, Document doc,
            MultiHostMiscServices.ModifyAdditionalCaptions captions, BeamTypesCahce beamCache, FrameHostType frameHostType)
        {
            var window = new MainWindow(frameHostType, MainWindowType.Other);
            window.Init(element.CreateData, frame, doc, beamCache);
            window.SetTitle(captions.ModifyAdditionalHorizontal, doc, frame);
            window.buttonOk.Click += (sender, args) =>
            {
                window.OnOKSaveResults();
                FramingUpdater.GetUpdaterForFrame(wallAndFrame.FrameHost, frame).UpdateFrame(frame);
                window.Close();
            };
            window.ShowDialog();
            return Result.Succeeded;
        }
    }
}
