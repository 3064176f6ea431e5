// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
namespace Autodesk.Revit.DB
{
    /// <summary>
    /// Passes the elements that meet the given one. Solid intersection is Revit's geometry kernel's work: the
    /// stand-in tests the elements' bounding boxes.
    /// </summary>
    public partial class ElementIntersectsElementFilter : ElementFilter
    {
        private readonly Element _element;

        public ElementIntersectsElementFilter(Element element) { _element = element; }

        protected override bool Test(Element element)
        {
            if (element.Id == _element.Id) return false;
            BoundingBoxXYZ a = _element.get_BoundingBox(null), b = element.get_BoundingBox(null);
            return a != null && b != null && new Outline(a.Min, a.Max).Intersects(new Outline(b.Min, b.Max), 0.0);
        }
    }
}
