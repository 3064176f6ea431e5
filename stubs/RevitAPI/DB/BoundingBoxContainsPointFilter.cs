// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
namespace Autodesk.Revit.DB
{
    /// <summary>Passes the elements whose bounding box holds the point.</summary>
    public partial class BoundingBoxContainsPointFilter : ElementFilter
    {
        private readonly XYZ _point;

        public BoundingBoxContainsPointFilter(XYZ point) { _point = point; }

        protected override bool Test(Element element)
        {
            var box = element.get_BoundingBox(null);
            return box != null && new Outline(box.Min, box.Max).Contains(_point, 0.0);
        }
    }
}
