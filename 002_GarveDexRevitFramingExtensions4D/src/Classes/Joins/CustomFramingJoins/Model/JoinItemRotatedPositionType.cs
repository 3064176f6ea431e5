namespace GarveDex.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model
{
    /// <summary>
    /// Where a rotated join item lies across the frame: at its centre, or to its external or internal side.
    /// </summary>
    public enum JoinItemRotatedPositionType
    {
        Center,
        External,
        Internal,
    }
}
