// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
using System.Collections.Generic;

namespace Autodesk.Revit.DB.Structure
{
    public partial class Rebar
    {
        /// <summary>Stand-in: the normal of the bars' plane, given by the host.</summary>
        public XYZ Normal { get; set; }

        /// <summary>Stand-in: the shape of one bar, given by the host.</summary>
        public ElementId ShapeId { get; set; } = ElementId.InvalidElementId;

        /// <summary>Stand-in: the path the bars are laid out along, given by the host.</summary>
        public Curve DistributionPath { get; set; }

        /// <summary>Stand-in: the center lines of the bars, given by the host.</summary>
        public IList<Curve> CenterlineCurves { get; } = new List<Curve>();

        public ElementId GetShapeId() => ShapeId;
    }
}
