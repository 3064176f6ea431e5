using Autodesk.Revit.DB;

namespace GarveDex.Revit.FramingDimensioning.DataAccess.Repositories
{
    public static class SmartDimensionsAvailableParametersProvider
    {
        /// <summary>
        /// The document's parameters available to dimensioning, kept a category each (as the dimensioning command's).
        /// </summary>
        public static ISmartDimensionsAvailableParameterFilters Create(Document doc)
        {
            return new AvailableParameterFiltersRepository(new EmptyAvailableParametersProvider(), doc);
        }
    }
}
