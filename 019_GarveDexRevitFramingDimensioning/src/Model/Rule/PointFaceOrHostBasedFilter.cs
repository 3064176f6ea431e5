/*
 * Filter choice of all, only hosted, or only face-based; All is the default.
 */
namespace GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule
{
    public enum PointFaceOrHostBasedFilter
    {
        All,
        OnlyHosted,
        OnlyFaceBased,
    }
}
