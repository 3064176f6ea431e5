/*
 * Kind of a wall opening; Undefined, the first member, is the default value.
 */
namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
    public enum WallOpeningType
    {
        Undefined,
        Window,
        Door,
        SystemOpening,
    }
}
