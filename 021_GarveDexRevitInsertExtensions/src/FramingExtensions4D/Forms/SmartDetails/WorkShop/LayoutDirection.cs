namespace GarveDex.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop
{
    /// <summary>
    /// Where a row of details starts on its layout line and which way it runs.
    /// </summary>
    public enum LayoutDirection
    {
        StartAtStartPoint,
        StartAtEndPoint,
        CenterAtCenterOfLine,
        CenterAtGravityPoint,
        StartAtLeftCornerOfLine,
        StartAtRightCornerOfLine,
        SpecialyStartAndCustomEnd,
        CenterAllSides,
        Start,
        End,
        StartEnd,
        Center,
        ByGravityPoint,
        ConnectionCenter,
        ConnectedEnd,
        RealIntersection,
        RealIntersectionAsYlayout
    }
}
