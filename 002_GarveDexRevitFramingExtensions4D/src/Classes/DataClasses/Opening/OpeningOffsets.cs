namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Opening
{
    /// <summary>
    /// How far an opening's profile is moved out on each side (along the frame's directions), and whether only its
    /// curves are moved, without joining the sides to the top and bottom again.
    /// </summary>
    public class OpeningOffsets
    {
        public double TopOffset { get; set; }

        public double BottomOffset { get; set; }

        public double LeftOffset { get; set; }

        public double RightOffset { get; set; }

        public bool OnlyOffsetCurves { get; set; }
    }
}
