/*
 * Hands out the one document given at construction each time it is asked, for code that takes
 * documents through a provider.
 */
using Autodesk.Revit.DB;
using GarveDex.Common.ValueProviders.Interfaces;

namespace GarveDex.Revit.FramingDimensioning.BusinessLogic.Providers
{
    public class DocumentProvider : IProvider<Document>
    {
        private readonly Document _doc;

        public DocumentProvider(Document doc)
        {
            _doc = doc;
        }

        public Document Provide() => _doc;
    }
}
