namespace GarveDex.Revit.FramingExtensions4D.Classes.Selection.Enums
{
    /// <summary>
    /// What a picked frame element belongs to: the frame itself, one of its openings, or a join at its end.
    /// </summary>
    public enum FrameType
    {
        Frame,
        Opening,
        Join
    }
}
