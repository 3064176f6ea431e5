// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
namespace Autodesk.Revit.DB
{
    public partial class DimensionType : ElementType
    {
        /// <summary>Stand-in: settable so the host can give the document its dimension types.</summary>
        public DimensionStyleType StyleType { get; set; }
    }
}
