/*
 * Invalid is zero, so an unset join type reads as Invalid.
 */
namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel
{
    public enum OpeningOpeningJoinType
    {
        Invalid,
        WindowToWindow,
    }
}
