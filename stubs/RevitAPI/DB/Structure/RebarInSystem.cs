// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
namespace Autodesk.Revit.DB.Structure
{
    /// <summary>Bars laid out by an area or path reinforcement system; the host gives their layout (stand-in setters).</summary>
    public partial class RebarInSystem : Element
    {
        private readonly RebarViewSettings _views = new RebarViewSettings();

        public RebarLayoutRule LayoutRule { get; set; }
        public double MaxSpacing { get; set; }
        public XYZ Normal { get; set; }
        public ElementId RebarShapeId { get; set; } = ElementId.InvalidElementId;
        public ElementId SystemId { get; set; } = ElementId.InvalidElementId;

        public bool CanApplyPresentationMode(View dBView) => RebarViewSettings.CanApply(dBView, LayoutRule);
        public void SetPresentationMode(View dBView, RebarPresentationMode presentationMode) => _views.PresentationModes[dBView] = presentationMode;
        public void SetUnobscuredInView(View view, bool unobscured) => _views.SetUnobscured(view, unobscured);
    }
}
