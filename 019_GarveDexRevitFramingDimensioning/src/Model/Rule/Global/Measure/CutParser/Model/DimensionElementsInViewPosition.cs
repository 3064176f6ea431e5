/*
 * Position choices for dimensioned elements relative to the view, valued 0 to 5.
 */
namespace GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Global.Measure.CutParser.Model
{
    public enum DimensionElementsInViewPosition
    {
        Front,
        Back,
        Sides,
        Side,
        Outside,
        Inside
    }
}
