/*
 * Values run 0 to 2; the Helpper namespace declares an enum with the same members.
 */
namespace GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Global.Measure
{
    public enum RebarSystemType
    {
        Rebar,

        RebarInSystemPath,

        RebarInSystemArea,
    }
}
