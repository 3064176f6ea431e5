namespace GarveDex.Revit.FramingExtensions4D.FramingJoins.JoinTypes
{
    /// <summary>
    /// How the frame is built where another wall butts into it (a T join).
    /// </summary>
    public enum TJoinType
    {
        _CustomJoin,
    }
}
