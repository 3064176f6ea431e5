using GarveDex.Geometry;
using GarveDex.Geometry.Extensions;
using System.Linq;

namespace GarveDex.Revit.FramingDimensioning.BusinessLogic.Measure.MeasureStrategies.Rebar.Helpper
{
    /// <summary>
    /// Holds the outline of one rebar and flags that record which sides it overlaps other rebars
    /// on.
    /// </summary>
    public class RebarOverlapInfo
    {
        /// <summary>
        /// Initializes an instance of the <see cref="RebarOverlapInfo"/> class.
        /// </summary>
        public RebarOverlapInfo() { }
        /// <summary>
        /// Determines whether the rebar overlaps other rebars from the left side.
        /// </summary>
        public bool IsOverlapedFromLeft;
        /// <summary>
        /// Determines whether the rebar overlaps other rebars from the right side.
        /// </summary>
        public bool IsOverlapedFromRight;
        /// <summary>
        /// Determines whether the rebar overlaps other rebars from the bottom side.
        /// </summary>
        public bool IsOverlapedFromBottom;
        /// <summary>
        /// Determines whether the rebar overlaps other rebars from the top side.
        /// </summary>
        public bool IsOverlapedFromTop;
        /// <summary>
        /// A line representing min and max possible points where rebar could be placed.
        /// Needed for sorting. The rebar which represents the longest stand alone line gets first priority.
        /// </summary>
        public Autodesk.Revit.DB.Line LineRepresentingForPriority;
        /// <summary>
        /// The outline containing min and max possible points where rebar could be placed.
        /// </summary>
        public Autodesk.Revit.DB.Outline OutlineBox;
        /// <summary>
        /// Expands the OutlineBox in the given direction.
        /// </summary>
        /// <param name="vec">The directional vector.</param>
        /// <returns>A new outline of the expanded OutlineBox. Expanded to infinite.</returns>
        public Autodesk.Revit.DB.Outline ExpandOutlineByVec(Autodesk.Revit.DB.XYZ vec)
        {
            try
            {
                // The box midpoint is pushed 1000 units along vec and added to a copy of the box,
                // so the box grows on one side only. Example: box (0,0,0)-(2,2,2) with vec (1,0,0)
                // gives the point (1001,1,1) and the box (0,0,0)-(1001,2,2).
                var midP = OutlineBox.MinimumPoint.GetMiddlePoint(OutlineBox.MaximumPoint) + (vec * 1000);
                var outLineR = new Autodesk.Revit.DB.Outline(OutlineBox);
                outLineR.AddPoint(midP);
                var outlinePointMin = outLineR.MinimumPoint;
                var outlinePointMax = outLineR.MaximumPoint;
                Geometry.BoundingBoxUtils.FixBBoxMinMax(ref outlinePointMin, ref outlinePointMax);

                return new Autodesk.Revit.DB.Outline(outlinePointMin, outlinePointMax);
            }
            catch { }

            // Returns null when OutlineBox is null or the expansion throws.
            return null;
        }
    }
}
