/*
 * Two choices, Center (0, the default) and NearestSide (1).
 */
namespace GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule
{
    public enum SearchForNearestSide
    {
        Center,
        NearestSide
    }
}
