namespace GarveDex.Revit.FramingExtensions4D.Classes.Parts.Merge
{
    /// <summary>
    /// In which directions, and in which order, the parts of a sheathing layer are merged.
    /// </summary>
    public enum PartMergeType
    {
        Invalid,
        None,
        HorizontalFirstVerticalSecond,
        VerticalFirstHorizontalSecond,
        VerticallyOnly,
        HorizontallyOnly
    }
}
