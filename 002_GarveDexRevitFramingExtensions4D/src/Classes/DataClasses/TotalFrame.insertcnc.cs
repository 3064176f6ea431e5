namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses
{
    public partial class TotalFrame
    {
        /// <summary>
        /// The frame's own framing information (stored with the frame under the layer's CommonWallFrameInfo key).
        /// </summary>
        public CommonWallFrameInfo CommonWallFrameInfo { get; set; }
    }
}
