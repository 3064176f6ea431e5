/*
 * Rotation status of a section element. NonSectionElement is 0, so it is the default value.
 */
namespace GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Measure
{
    public enum SectionElementRotatedStatus
    {
        NonSectionElement = default(int),
        
        SectionElementRotatedButMeasureByView = 1,
        
        SectionElementRotatedMeasureByElement = 2,
    }
}
