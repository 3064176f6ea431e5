// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public partial class DetailCurve
    {
        /// <summary>The line style (a GraphicsStyle) the line is drawn with.</summary>
        public Element LineStyle { get; set; }

        /// <summary>The line styles the line may take: those of the document's Lines category.</summary>
        public ICollection<ElementId> GetLineStyleIds() =>
            Document.Elements.OfType<GraphicsStyle>().Where(s => s.GraphicsStyleCategory?.Parent?.BuiltInCategory == BuiltInCategory.OST_Lines).Select(s => s.Id).ToList();
    }

    public partial class GraphicsStyle
    {
        /// <summary>Stand-in: settable; the (sub)category whose style this is.</summary>
        public Category GraphicsStyleCategory { get; set; }
    }
}
