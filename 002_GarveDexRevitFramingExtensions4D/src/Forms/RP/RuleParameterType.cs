/*
 * Kinds of rule parameter: none, angle, length, single column or double column.
 */
namespace GarveDex.Revit.FramingExtensions4D.Forms.RP
{
    public enum RuleParameterType
    {
        None,
        Angle,
        Length,
        SingleColumn,
        DoubleColumn,
    }
}
