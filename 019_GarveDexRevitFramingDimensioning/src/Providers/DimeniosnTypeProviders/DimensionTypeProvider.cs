using Autodesk.Revit.DB;
using GarveDex.Common.ValueProviders.Interfaces;

namespace GarveDex.Revit.FramingDimensioning.BusinessLogic.Providers.DimeniosnTypeProviders
{
    /// <summary>
    /// The dimension type of the document that a configuration names by its id (as text), or null.
    /// </summary>
    public class DimensionTypeProvider : IValueProvider<string, DimensionType>
    {
        private readonly IProvider<Document> _docProvider;

        public DimensionTypeProvider(IProvider<Document> docProvider)
        {
            _docProvider = docProvider;
        }

        public DimensionType Provide(string id)
        {
            return long.TryParse(id, out long value) ? _docProvider.Provide().GetElement(new ElementId(value)) as DimensionType : null;
        }
    }
}
