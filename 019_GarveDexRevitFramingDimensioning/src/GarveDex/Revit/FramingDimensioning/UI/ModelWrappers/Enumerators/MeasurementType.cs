/*
 * Three orientations valued 0 to 2, matching the first three values of the model-side
 * MeasurementType.
 */
namespace GarveDex.Revit.FramingDimensioning.UI.ModelWrappers.Enumerators
{
    public enum MeasurementType
    {
        Vertical,
        Horizontal,
        Diagonal
    }
}
