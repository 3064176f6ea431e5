/*
 * Duplicates the members of Rule.Global.Measure.RebarSystemType; converting between the two types
 * needs an explicit cast.
 */
namespace GarveDex.Revit.FramingDimensioning.BusinessLogic.Measure.MeasureStrategies.Rebar.Helpper
{
    public enum RebarSystemType
    {
        Rebar,
        RebarInSystemPath,
        RebarInSystemArea,
    }
}
