/*
 * Declares one parameterless validation that returns a compound structure layer result.
 */
namespace GarveDex.Revit.FramingExtensions4D.Classes.Validation.FrameHost
{
    public interface IPreFrameCompoundStructureValidator
    {
        CompoundStructureLayerValidationResult Validate();
    }
}
