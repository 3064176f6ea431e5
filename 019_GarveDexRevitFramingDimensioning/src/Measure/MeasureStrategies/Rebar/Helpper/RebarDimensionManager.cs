using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace GarveDex.Revit.FramingDimensioning.BusinessLogic.Measure.MeasureStrategies.Rebar.Helpper
{
    /// <summary>
    /// The geometry of a rebar that its dimensions are placed by.
    /// </summary>
    public static class RebarDimensionManager
    {
        /// <summary>
        /// The center lines of the bars of the rebar, rebar in system or container item.
        /// </summary>
        public static IList<Curve> GetRebarCenterLines(RebarPredimensionInfo info)
        {
            return info.R?.CenterlineCurves ?? info.RIS?.CenterlineCurves ?? info.RbContainerItem?.CenterlineCurves ?? new List<Curve>();
        }

        /// <summary>
        /// The box around the ends of the bars' center lines; none where the rebar has no center lines.
        /// </summary>
        public static Outline GetRebarOutline(RebarPredimensionInfo info)
        {
            List<XYZ> points = GetRebarCenterLines(info).SelectMany(c => new[] { c.GetEndPoint(0), c.GetEndPoint(1) }).ToList();
            if (!points.Any())
                return null;

            var outline = new Outline(points[0], points[0]);
            points.ForEach(outline.AddPoint);
            return outline;
        }
    }
}
