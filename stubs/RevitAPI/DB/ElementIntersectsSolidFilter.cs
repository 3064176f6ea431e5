// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
using System.Linq;

namespace Autodesk.Revit.DB
{
    /// <summary>
    /// Passes the elements that meet the solid: a location line with a piece inside it, a location point inside it,
    /// or, for elements with solids of their own, solids whose boxes overlap its box (solid-solid intersection is
    /// Revit's geometry kernel's work).
    /// </summary>
    public partial class ElementIntersectsSolidFilter : ElementFilter
    {
        private readonly Solid _solid;

        public ElementIntersectsSolidFilter(Solid solid) { _solid = solid; }

        protected override bool Test(Element element)
        {
            if (_solid.Faces.Size == 0) return false;
            if (element.GetSolids().Any())
            {
                BoundingBoxXYZ a = _solid.GetBoundingBox(), b = element.get_BoundingBox(null);
                return new Outline(a.Min, a.Max).Intersects(new Outline(b.Min, b.Max), 0.0);
            }
            if (element.Location is LocationCurve lc && lc.Curve != null)
                return _solid.IntersectWithCurve(lc.Curve, new SolidCurveIntersectionOptions()).SegmentCount > 0;
            return element.Location is LocationPoint lp && lp.Point != null && _solid.Contains(lp.Point);
        }
    }
}
