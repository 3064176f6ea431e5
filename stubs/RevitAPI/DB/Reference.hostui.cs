// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
// hostui's part: what a pick (UI.Selection) returns, a reference to the element picked and the point clicked.
namespace Autodesk.Revit.DB
{
    public partial class Reference
    {
        public Reference(Element element) { ElementId = element.Id; }

        public ElementId ElementId { get; }

        /// <summary>The point clicked, where the pick gave one (stand-in: set by the pick).</summary>
        public XYZ GlobalPoint { get; set; }
    }
}
