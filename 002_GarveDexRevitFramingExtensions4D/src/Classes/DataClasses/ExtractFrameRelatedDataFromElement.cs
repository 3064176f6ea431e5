using System.Linq;
using Autodesk.Revit.DB;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using GarveDex.Revit.FramingExtensions4D.Classes.Selection;

namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses
{
    /// <summary>
    /// Finds the framed host and the frame that a frame element belongs to, from what the element stores.
    /// </summary>
    public static class ExtractFrameRelatedDataFromElement
    {
        public static FramingHost GetFramedHostObjectFromStud(Element stud)
        {
            var studInfo = StudInfo.GetStudInfoFromElement(stud);
            if (string.IsNullOrEmpty(studInfo?.HostUid))
                return null;
            return stud.Document.GetElement(studInfo.HostUid) is HostObject host ? new FramingHost(host) : null;
        }

        /// <summary>
        /// The frame of the element's layer, or the host's main frame where the element names no layer.
        /// </summary>
        public static TotalFrame GetFrameFromStud(Element stud, FramingHost frameHost = null)
        {
            frameHost ??= GetFramedHostObjectFromStud(stud);
            if (frameHost == null)
                return null;
            var frameUid = StudInfo.GetStudInfoFromElement(stud)?.FrameUid;
            if (string.IsNullOrEmpty(frameUid))
                return TotalFrameUtils.GetMainFrame(frameHost);
            return TotalFrameUtils.GetTotalFramesFromElement(frameHost)
                .FirstOrDefault(x => x.LayerInfo?.Number.ToString() == frameUid);
        }

        public static WallAndFrames GetSingleWallAndFrameFromStud(Element stud)
        {
            var frameHost = GetFramedHostObjectFromStud(stud);
            var frame = GetFrameFromStud(stud, frameHost);
            if (frame == null)
                return null;
            var wallAndFrames = new WallAndFrames(frameHost);
            wallAndFrames.AddFrame(frame);
            return wallAndFrames;
        }
    }
}
