// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    /// <summary>A line drawn in a view (Creation.Document.NewDetailCurve), in one of the document's line styles.</summary>
    public partial class DetailCurve : CurveElement
    {
        private Element _lineStyle;

        public Element LineStyle
        {
            get => _lineStyle;
            set { var old = _lineStyle; _lineStyle = value; Changed(() => _lineStyle = old); }
        }

        /// <summary>The line styles the curve can take: the styles of the Lines category's subcategories.</summary>
        public ICollection<ElementId> GetLineStyleIds() =>
            Document.Elements.OfType<GraphicsStyle>().Where(s => s.GraphicsStyleCategory?.Parent?.BuiltInCategory == BuiltInCategory.OST_Lines).Select(s => s.Id).ToList();

        internal override bool DependsOn(ElementId id) => base.DependsOn(id) || OwnerViewId == id;
    }
}
