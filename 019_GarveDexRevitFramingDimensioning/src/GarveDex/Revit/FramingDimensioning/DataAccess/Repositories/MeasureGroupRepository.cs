namespace GarveDex.Revit.FramingDimensioning.DataAccess.Repositories
{
    /// <summary>
    /// The groups of elements (columns, line based, ...) rules measure, with the parameters they offer.
    /// </summary>
    public class MeasureGroupRepository
    {
        public MeasureGroupRepository(ISmartDimensionsAvailableParameterFilters parameters)
        {
        }
    }
}
