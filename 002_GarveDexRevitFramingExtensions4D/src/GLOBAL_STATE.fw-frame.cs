using Autodesk.Revit.DB;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses;
using GarveDex.Revit.FramingExtensions4D.Classes.Selection;

namespace GarveDex.Revit.FramingExtensions4D
{
    public static partial class GLOBAL_STATE
    {
        /// <summary>
        /// The tool frames the kind of host that the frame's host is (a floor, a roof, else a wall).
        /// </summary>
        public static void SetFrameHostType(WallAndFrames frame)
        {
            var host = frame?.FrameHost?.DirectFrameHost;
            if (host == null)
                return;
            FRAME_HOST_TYPE = host is Floor ? FrameHostType.FloorFrame : host is RoofBase ? FrameHostType.RoofFrame : FrameHostType.WallFrame;
        }
    }
}
