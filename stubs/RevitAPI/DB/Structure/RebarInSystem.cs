// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
using System.Collections.Generic;

namespace Autodesk.Revit.DB.Structure
{
    /// <summary>Bars laid out by an area or path reinforcement system; the host gives their layout (stand-in setters).</summary>
    public class RebarInSystem : Element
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

        /// <summary>Whether the bars show as solids in the 3D view.</summary>
        public bool IsSolidInView(View3D view) => _views.SolidIn.Contains(view);
        public void SetSolidInView(View3D view, bool solid) => _views.SetSolid(view, solid);

        /// <summary>Stand-in: the path the bars are laid out along, given by the host.</summary>
        public Curve DistributionPath { get; set; }

        /// <summary>Stand-in: the center lines of the bars, given by the host.</summary>
        public IList<Curve> CenterlineCurves { get; } = new List<Curve>();
    }
}
