// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
namespace Autodesk.Revit.DB
{
    /// <summary>The geometry of a family symbol placed by a transform.</summary>
    public partial class GeometryInstance : GeometryObject
    {
        private readonly Document _document;
        private readonly ElementId _symbolId;
        private readonly GeometryElement _symbolGeometry;

        internal GeometryInstance(Document document, ElementId symbolId, GeometryElement symbolGeometry, Transform transform)
        {
            _document = document;
            _symbolId = symbolId;
            _symbolGeometry = symbolGeometry;
            Transform = transform;
        }

        public Transform Transform { get; }

        public Document GetDocument() => _document;

        public GeometryElement GetSymbolGeometry() => _symbolGeometry;

        public SymbolGeometryId GetSymbolGeometryId() => new SymbolGeometryId(_symbolId);
    }
}
