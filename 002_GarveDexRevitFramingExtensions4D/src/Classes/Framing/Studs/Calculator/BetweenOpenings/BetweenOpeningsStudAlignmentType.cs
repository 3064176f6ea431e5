/*
 * Declares one alignment value for studs between openings.
 */
namespace GarveDex.Revit.FramingExtensions4D.Classes.Framing.Studs.Calculator.BetweenOpenings
{
    public enum BetweenOpeningsStudAlignmentType
    {
        SkipFirst,
    }
}
