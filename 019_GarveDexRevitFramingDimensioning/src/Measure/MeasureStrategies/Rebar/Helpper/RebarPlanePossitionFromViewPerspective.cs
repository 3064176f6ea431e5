/*
 * Mirrors the Rule.Global.Measure enum of this name member for member, but as a separate type that
 * needs a cast through int to convert.
 */
namespace GarveDex.Revit.FramingDimensioning.BusinessLogic.Measure.MeasureStrategies.Rebar.Helpper
{
    public enum RebarPlanePossitionFromViewPerspective
    {
        Horizontal,
        Vertical,
        FrontBack,
        Diagonal,
    }
}
