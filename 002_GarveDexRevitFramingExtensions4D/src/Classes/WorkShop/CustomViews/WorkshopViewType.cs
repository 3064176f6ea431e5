/*
 * Tells an assembly view apart from a free section view.
 */
namespace GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.CustomViews
{
    public enum WorkshopViewType
    {
        AssemblyView,
        FreeSectionView
    }
}
