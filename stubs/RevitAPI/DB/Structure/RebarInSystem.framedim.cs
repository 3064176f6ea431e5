// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
using System.Collections.Generic;

namespace Autodesk.Revit.DB.Structure
{
    public partial class RebarInSystem
    {
        /// <summary>Stand-in: the path the bars are laid out along, given by the host.</summary>
        public Curve DistributionPath { get; set; }

        /// <summary>Stand-in: the center lines of the bars, given by the host.</summary>
        public IList<Curve> CenterlineCurves { get; } = new List<Curve>();
    }
}
