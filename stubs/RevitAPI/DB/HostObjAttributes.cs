// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
namespace Autodesk.Revit.DB
{
    /// <summary>The type of a wall, floor, ceiling or roof: it holds the compound structure (layers).</summary>
    public partial class HostObjAttributes : ElementType
    {
        private CompoundStructure _structure;

        public CompoundStructure GetCompoundStructure() => _structure?.Copy();

        public void SetCompoundStructure(CompoundStructure structure)
        {
            var old = _structure;
            _structure = structure?.Copy();
            Changed(() => _structure = old);
        }
    }
}
