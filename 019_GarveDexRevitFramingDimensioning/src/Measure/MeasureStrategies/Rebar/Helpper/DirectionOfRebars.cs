/*
 * Has the same members as the DirectionOfRebars in Rule.Global.Measure, yet is a separate type.
 */
namespace GarveDex.Revit.FramingDimensioning.BusinessLogic.Measure.MeasureStrategies.Rebar.Helpper
{
    public enum DirectionOfRebars
    {
        Horizontal,
        Vertical,
        Diagonal,
        FromViewer,
    }
}
