namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses
{
    public partial class CommonWallFrameInfo
    {
        /// <summary>The slope of the framed host in radians: 0 for a wall or a flat floor.</summary>
        public double FrameHostSlope { get; set; }
    }
}
