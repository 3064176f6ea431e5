namespace GarveDex.Revit.FramingExtensions4D.FramingJoins.JoinTypes
{
    /// <summary>
    /// How two hosts meet: end to end at a corner, one end at the other's face, or not at all.
    /// </summary>
    public enum WallConnectionType
    {
        Unconnected,
        CornerOrLShape,
        FaceConnection
    }
}
