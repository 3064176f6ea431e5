// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    /// <summary>Passes the elements that pass any one of its filters.</summary>
    public partial class LogicalOrFilter : ElementFilter
    {
        private readonly List<ElementFilter> _filters;

        public LogicalOrFilter(ElementFilter first, ElementFilter second) { _filters = new List<ElementFilter> { first, second }; }

        protected override bool Test(Element element) => _filters.Any(f => f.PassesFilter(element));
    }
}
