/*
 * Chooses whether a profile area is computed with or without its inner loops.
 */
namespace GarveDex.Revit.FramingExtensions4D.Classes.Validation.FrameHost.AreaReport
{
    public enum ProfileAreaCalculationType
    {
        WithInnerLoops,
        WithoutInnerLoops
    }
}
