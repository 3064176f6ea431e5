/*
 * Five outcomes of a framed host's check; Valid, listed first, has the value zero.
 */
namespace GarveDex.Revit.FramingExtensions4D.Classes.Validation.FrameHost
{
    public enum ValidationResult
    {
        Valid,
        Invalid,
        InvalidSkipAndContinueOperation,
        InvalidHostNumberingNeeded,
        InvalidAndCancelOperation,
    }
}
