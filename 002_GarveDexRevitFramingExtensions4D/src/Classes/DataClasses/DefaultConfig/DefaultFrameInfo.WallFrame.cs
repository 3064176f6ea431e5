namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
    public partial class DefaultFrameInfo
    {
        /// <summary>The settings of the frame's ends and joins with other frames.</summary>
        public DefaultWallFrameInfo DefaultWallFrame { get; set; } = new DefaultWallFrameInfo();
    }
}
