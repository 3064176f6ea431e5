// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    /// <summary>The element that made parts (by division or merge).</summary>
    public class PartMaker : Element
    {
        /// <summary>Stand-in: the elements that PartUtils.DivideParts divided.</summary>
        public IList<ElementId> DividedElementIds { get; internal set; } = new List<ElementId>();

        /// <summary>Stand-in: the curves that PartUtils.DivideParts divided along.</summary>
        public IList<Curve> DivisionCurves { get; internal set; } = new List<Curve>();

        /// <summary>Stand-in: the sketch plane of the division's curves.</summary>
        public ElementId SketchPlaneId { get; internal set; }
    }
}
