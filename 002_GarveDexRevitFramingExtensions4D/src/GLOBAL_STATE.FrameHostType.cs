using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses;

namespace GarveDex.Revit.FramingExtensions4D
{
    public static partial class GLOBAL_STATE
    {
        /// <summary>The kind of host the running tool frames; its start sets it.</summary>
        public static FrameHostType FRAME_HOST_TYPE { get; set; }
    }
}
