// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
using System.Collections.Generic;

namespace Autodesk.Revit.DB.Structure
{
    /// <summary>One rebar set of a container; the host gives its layout (stand-in setters).</summary>
    public class RebarContainerItem
    {
        private readonly RebarViewSettings _views = new RebarViewSettings();

        public ElementId BarTypeId { get; set; } = ElementId.InvalidElementId;
        public ElementId RebarShapeId { get; set; } = ElementId.InvalidElementId;
        public RebarLayoutRule LayoutRule { get; set; }
        public double MaxSpacing { get; set; }
        public XYZ Normal { get; set; }

        public bool CanApplyPresentationMode(View dBView) => RebarViewSettings.CanApply(dBView, LayoutRule);
        public void SetPresentationMode(View dBView, RebarPresentationMode presentationMode) => _views.PresentationModes[dBView] = presentationMode;

        /// <summary>Stand-in: the path the bars are laid out along, given by the host.</summary>
        public Curve DistributionPath { get; set; }

        /// <summary>Stand-in: the center lines of the bars, given by the host.</summary>
        public IList<Curve> CenterlineCurves { get; } = new List<Curve>();
    }
}
