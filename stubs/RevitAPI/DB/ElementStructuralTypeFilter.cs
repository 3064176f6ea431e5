// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
using Autodesk.Revit.DB.Structure;

namespace Autodesk.Revit.DB
{
    /// <summary>Passes the family instances of a structural type.</summary>
    public partial class ElementStructuralTypeFilter : ElementFilter
    {
        private readonly StructuralType _structuralType;

        public ElementStructuralTypeFilter(StructuralType structuralType) : this(structuralType, false) { }
        public ElementStructuralTypeFilter(StructuralType structuralType, bool inverted) : base(inverted) { _structuralType = structuralType; }

        protected override bool Test(Element element) => element is FamilyInstance fi && fi.StructuralType == _structuralType;
    }
}
