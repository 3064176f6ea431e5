namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses
{
    /// <summary>
    /// The kind of host that the running framing tool frames (GLOBAL_STATE.FRAME_HOST_TYPE).
    /// </summary>
    public enum FrameHostType
    {
        None,
        Wall,
        WallFrame,
        Floor,
        FloorFrame,
        RoofFrame,
        BottomPlate,
        IStud,
        /// <summary>Only walls, in one tab of the configuration tree.</summary>
        OnlyWallInTab
    }
}
