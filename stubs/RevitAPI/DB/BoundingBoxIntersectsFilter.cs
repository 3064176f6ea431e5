// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
namespace Autodesk.Revit.DB
{
    /// <summary>Passes the elements whose bounding box meets the outline (within the tolerance).</summary>
    public partial class BoundingBoxIntersectsFilter : ElementFilter
    {
        private readonly Outline _outline;
        private readonly double _tolerance;

        public BoundingBoxIntersectsFilter(Outline outline) : this(outline, 0.0) { }
        public BoundingBoxIntersectsFilter(Outline outline, double tolerance) { _outline = outline; _tolerance = tolerance; }

        protected override bool Test(Element element)
        {
            var box = element.get_BoundingBox(null);
            return box != null && _outline.Intersects(new Outline(box.Min, box.Max), _tolerance);
        }
    }
}
