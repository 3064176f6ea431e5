// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
using System.Linq;

namespace Autodesk.Revit.DB
{
    /// <summary>Passes the elements that pass any one of its filters.</summary>
    public partial class LogicalOrFilter : ElementLogicalFilter
    {
        public LogicalOrFilter(ElementFilter first, ElementFilter second) : base(first, second) { }

        protected override bool Test(Element element) => Filters.Any(f => f.PassesFilter(element));
    }
}
