/*
 * Where to search for the nearest item; OnNearestSide is 0 and the default.
 */
namespace GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule
{
    public enum SearchForNearestDirection
    {
        OnNearestSide,
        OnBothSides,
        OnLeftSide,
        OnRightSide,
    }
}
