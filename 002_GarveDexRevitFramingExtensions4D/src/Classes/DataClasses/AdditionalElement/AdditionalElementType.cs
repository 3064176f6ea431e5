namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement
{
    /// <summary>
    /// The kind of an additional element that is added to a frame.
    /// </summary>
    public enum AdditionalElementType
    {
        Horizontal,
        SupportStudVertical,
        Vertical,
        VerticalBlock,
        RidgeStud,
        ByLine
    }
}
