/*
 * Eight values; Start, the first, is the default, zero; none is used here.
 */
namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config
{
    public enum SpacingType
    {
        Start,
        End,
        Both,
        FreeBoth,
        FirstCentered,
        LastCentered,
        ElementInCenter,
        SpacingInCenter,
    }
}
