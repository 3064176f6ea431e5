namespace GarveDex.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop
{
    /// <summary>
    /// Where on its host a detail goes: a face, an end, or a pair of opposite sides (the double locations).
    /// </summary>
    public enum Location
    {
        AboveFace,
        BelowFace,
        LeftFace,
        RightFace,
        AboveAndBelow,
        CenterAllSides,
        Start,
        End,
        StartAndEnd,
        DoubleLocationStart,
        DoubleLocationEnd,
        DoubleLocationTop,
        DoubleLocationFront,
        DoubleLocationBack
    }
}
