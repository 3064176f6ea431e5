/*
 * Names the kinds of assembly content a partial update can address, from dimensions and tags to
 * secondary title blocks.
 */
namespace GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.AssemblyPartialUpdate
{
    public enum DisplayNameKey
    {
        Dimensions,
        Tags,
        Views,
        Schedules,
        Legends,
        TextNotes,
        DetailLines,
        Annotations,
        SecondaryTitleBlocks
    }
}
