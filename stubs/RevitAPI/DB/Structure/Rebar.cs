// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
namespace Autodesk.Revit.DB.Structure
{
    /// <summary>A set of reinforcement bars in a host; the host gives its layout (stand-in setters).</summary>
    public partial class Rebar : Element
    {
        private readonly RebarViewSettings _views = new RebarViewSettings();

        public RebarLayoutRule LayoutRule { get; set; }
        public double MaxSpacing { get; set; }

        /// <summary>Stand-in: the element the bars are in, given by the host.</summary>
        public ElementId HostId { get; set; } = ElementId.InvalidElementId;

        public ElementId GetHostId() => HostId;
        public bool CanApplyPresentationMode(View dBView) => RebarViewSettings.CanApply(dBView, LayoutRule);
        public void SetPresentationMode(View dBView, RebarPresentationMode presentationMode) => _views.PresentationModes[dBView] = presentationMode;
        public void SetUnobscuredInView(View view, bool unobscured) => _views.SetUnobscured(view, unobscured);
    }
}
