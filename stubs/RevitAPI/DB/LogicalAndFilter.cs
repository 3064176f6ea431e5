// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    /// <summary>Passes the elements that pass every one of its filters.</summary>
    public partial class LogicalAndFilter : ElementFilter
    {
        private readonly List<ElementFilter> _filters;

        public LogicalAndFilter(ElementFilter first, ElementFilter second) { _filters = new List<ElementFilter> { first, second }; }

        protected override bool Test(Element element) => _filters.All(f => f.PassesFilter(element));
    }
}
