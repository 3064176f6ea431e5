// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
namespace Autodesk.Revit.DB
{
    public partial class ElementCategoryFilter : ElementFilter
    {
        private readonly BuiltInCategory _category;

        public ElementCategoryFilter(BuiltInCategory category) : this(category, false) { }
        public ElementCategoryFilter(BuiltInCategory category, bool inverted) : base(inverted) { _category = category; }

        protected override bool Test(Element element) => element.Category?.BuiltInCategory == _category;
    }
}
