/*
 * Stores per-side overlap flags plus a model-space outline and a line, and can stretch the outline
 * toward a direction.
 */
using GarveDex.Geometry;
using GarveDex.Geometry.Extensions;
using Autodesk.Revit.DB;

namespace GarveDex.WorkshopDrawings.Dimensioning.Rebar {
    public class RebarOverlapInfo {
        public bool IsOverlapedFromLeft;
        public bool IsOverlapedFromRight;
        public bool IsOverlapedFromBottom;
        public bool IsOverlapedFromTop;
        public Outline OutlineBox; //  represent outline view to model space
        public Line LineRepresentingForPriority; //  represent line in XY plane to place criterium on

        public Outline ExpandOutlineByVec(XYZ vec) {
            try {
                // Adds a point 1000 times vec beyond the centre to a copy of the outline, leaving
                // the original untouched. For example, an outline (0,0,0)-(2,2,2) with vec (1,0,0)
                // grows to (0,0,0)-(1001,2,2) before min and max pass through FixBBoxMinMax. Any
                // exception returns null.
                XYZ ep = OutlineBox.MinimumPoint.GetMiddlePoint(OutlineBox.MaximumPoint) + vec*1000;
                var newOutline = new Outline(OutlineBox);
                newOutline.AddPoint(ep);

                XYZ min = newOutline.MinimumPoint;
                XYZ max = newOutline.MaximumPoint;

                BoundingBoxUtils.FixBBoxMinMax(ref min, ref max);
                return new Outline(min, max);
            }
            catch {
            }

            return null;
        }
    }
}
