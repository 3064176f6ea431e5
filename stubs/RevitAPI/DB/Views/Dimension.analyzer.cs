// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
namespace Autodesk.Revit.DB
{
    public partial class Dimension
    {
        /// <summary>Stand-in: settable; the dimension line.</summary>
        public Curve Curve { get; set; }

        public DimensionType DimensionType => Document?.GetElement(GetTypeId()) as DimensionType;

        /// <summary>The view the dimension is drawn in (its owner view).</summary>
        public View View => Document?.GetElement(OwnerViewId) as View;

        /// <summary>The segments of a dimension of more than two references; empty for a single one.</summary>
        public DimensionSegmentArray Segments { get; } = new DimensionSegmentArray();
    }
}
