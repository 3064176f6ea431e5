/*
 * NonBearing is zero, so an unset value reads as NonBearing.
 */
namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel
{
    public enum BearingType
    {
        NonBearing,
        Bearing,
    }
}
