/*
 * Declares one parameterless Validate call returning a ValidationResult, so all its inputs come
 * from the implementing object.
 */
namespace GarveDex.Revit.FramingExtensions4D.Classes.Validation.FrameHost
{
    public interface IPreFrameValidator
    {
        ValidationResult Validate();
    }
}
