// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    /// <summary>A filter made of other filters (and, or).</summary>
    public abstract partial class ElementLogicalFilter : ElementFilter
    {
        protected ElementLogicalFilter(ElementFilter first, ElementFilter second) { Filters = new List<ElementFilter> { first, second }; }

        protected List<ElementFilter> Filters { get; }
    }
}
