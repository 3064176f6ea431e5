// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
namespace Autodesk.Revit.DB.Structure
{
    /// <summary>One rebar set of a container; the host gives its layout (stand-in setters).</summary>
    public partial class RebarContainerItem
    {
        private readonly RebarViewSettings _views = new RebarViewSettings();

        public ElementId BarTypeId { get; set; } = ElementId.InvalidElementId;
        public ElementId RebarShapeId { get; set; } = ElementId.InvalidElementId;
        public RebarLayoutRule LayoutRule { get; set; }
        public double MaxSpacing { get; set; }
        public XYZ Normal { get; set; }

        public bool CanApplyPresentationMode(View dBView) => RebarViewSettings.CanApply(dBView, LayoutRule);
        public void SetPresentationMode(View dBView, RebarPresentationMode presentationMode) => _views.PresentationModes[dBView] = presentationMode;
    }
}
