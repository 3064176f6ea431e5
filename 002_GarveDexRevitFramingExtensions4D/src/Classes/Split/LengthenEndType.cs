namespace GarveDex.Revit.FramingExtensions4D.Classes.Split
{
    /// <summary>
    /// Which ends of a split plate are lengthened past the split.
    /// </summary>
    public enum LengthenEndType
    {
        None,
        Start,
        End,
        Both,
    }
}
