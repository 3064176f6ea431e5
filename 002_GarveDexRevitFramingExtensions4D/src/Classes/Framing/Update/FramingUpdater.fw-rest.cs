using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses;
using GarveDex.Revit.FramingExtensions4D.Classes.Split;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Framing.Update
{
    public partial class FramingUpdater
    {
        /// <summary>
        /// Updates the frame with the split given (it joins the frame's splits first, where the frame does not hold
        /// it yet). The three options after it are passed off by every caller: the whole frame is updated. True
        /// where the update was cancelled.
        /// </summary>
        public bool UpdateFrame(TotalFrame frame, bool hideProgressWhenDone, SegmentSplitInfo splitInfo,
            bool shortUpdate = false, object shortUpdateData = null, bool marksOnly = false)
        {
            if (splitInfo != null && !frame.SplitsOfFrame.Splits.Contains(splitInfo))
                frame.SplitsOfFrame.Splits.Add(splitInfo);
            return UpdateFrame(frame, hideProgressWhenDone);
        }
    }
}
