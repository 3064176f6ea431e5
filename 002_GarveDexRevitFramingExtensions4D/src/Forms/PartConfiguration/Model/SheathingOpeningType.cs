/*
 * Opening kinds for sheathing, numbered explicitly with None as 0.
 */
namespace GarveDex.Revit.FramingExtensions4D.Forms.PartConfiguration.Model
{
    public enum SheathingOpeningType
    {
        None = 0,
        Window = 1,
        Door = 2,
        Opening = 3,
    }
}
