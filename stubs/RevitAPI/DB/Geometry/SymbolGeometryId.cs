// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
namespace Autodesk.Revit.DB
{
    /// <summary>Which symbol's geometry a GeometryInstance shows.</summary>
    public partial class SymbolGeometryId
    {
        internal SymbolGeometryId(ElementId symbolId) => SymbolId = symbolId;

        public ElementId SymbolId { get; }
    }
}
