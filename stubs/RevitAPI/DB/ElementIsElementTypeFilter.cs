// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
namespace Autodesk.Revit.DB
{
    /// <summary>Passes element types; inverted, the elements that are no types.</summary>
    public partial class ElementIsElementTypeFilter : ElementFilter
    {
        public ElementIsElementTypeFilter(bool inverted = false) : base(inverted) { }

        protected override bool Test(Element element) => element is ElementType;
    }
}
