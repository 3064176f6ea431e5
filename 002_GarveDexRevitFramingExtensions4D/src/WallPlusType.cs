namespace GarveDex.Revit.FramingExtensions4D
{
    /// <summary>
    /// The kind of product the running tool is: a framing tool, or one that frames concrete.
    /// </summary>
    public enum WallPlusType
    {
        Framing,
        Concrete
    }
}
