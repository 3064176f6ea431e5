// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
using System.Linq;

namespace Autodesk.Revit.DB
{
    /// <summary>Passes the elements that pass every one of its filters.</summary>
    public partial class LogicalAndFilter : ElementLogicalFilter
    {
        public LogicalAndFilter(ElementFilter first, ElementFilter second) : base(first, second) { }

        protected override bool Test(Element element) => Filters.All(f => f.PassesFilter(element));
    }
}
