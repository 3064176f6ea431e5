/*
 * Picks the folder that SortMarkLink.GetPath reads: the user's own, or the first item's path.
 */
namespace GarveDex.Revit.FramingExtensions4D.Classes.Mark.Numbering
{
    public enum SortMarkConfigurationsLocation
    {
        SortMarkToolFolder,
        UserSortMarkFolder,
    }
}
