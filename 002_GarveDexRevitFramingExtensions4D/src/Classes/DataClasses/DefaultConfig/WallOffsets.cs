namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
    /// <summary>
    /// How far a frame stands off its host's bottom and top, level and sloped; each may be measured off the frame's
    /// plane.
    /// </summary>
    public class WallOffsets
    {
        public double BottomOffset { get; set; }

        public double BottomSlopedOffset { get; set; }

        public double TopOffset { get; set; }

        public double TopSlopedOffset { get; set; }

        public bool BottomOffsetIsNotOnFramePlane { get; set; }

        public bool BottomSlopedOffsetIsNotOnFramePlane { get; set; }

        public bool TopOffsetIsNotOnFramePlane { get; set; }

        public bool TopSlopedOffsetIsNotOnFramePlane { get; set; }
    }
}
