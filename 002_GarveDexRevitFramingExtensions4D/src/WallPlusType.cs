namespace GarveDex.Revit.FramingExtensions4D
{
    /// <summary>
    /// Which product runs the framing tool.
    /// </summary>
    public enum WallPlusType
    {
        Framing,
        Concrete
    }
}
