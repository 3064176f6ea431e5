// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public static partial class PartUtils
    {
        /// <summary>
        /// Stand-in: records the division (the parts, the curves and their sketch plane) on a new PartMaker; the
        /// pieces' solids are Revit's geometry kernel's work, and no pieces are made.
        /// </summary>
        public static PartMaker DivideParts(Document document, ICollection<ElementId> elementIdsToDivide, ICollection<ElementId> intersectingReferenceIds, IList<Curve> curveArray, ElementId sketchPlaneId)
        {
            return document.Add(new PartMaker
            {
                DividedElementIds = elementIdsToDivide.ToList(),
                DivisionCurves = curveArray.ToList(),
                SketchPlaneId = sketchPlaneId
            });
        }
    }
}
