/*
 * Produces a line standing for an element's location in a view: its location curve when it has
 * one, otherwise a bounded line across the element along the view's right direction.
 */
using System.Collections.Generic;

using Autodesk.Revit.DB;
using GarveDex.Geometry;
namespace GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Global.Measure.CutParser.Utils
{
    public static class AssmeblyHostUtilities
    {
        /// <summary>
        /// Without a location curve, the line passes through the location point, or through the
        /// bounding-box midpoint when there is none. It is then cut to the first two bounding-box
        /// points found on it. A null element, or any exception such as fewer than two points being
        /// found, returns null.
        /// </summary>
        public static Curve GetAssemblyLocationLine(Element element, View v)
        {
            try
            {
                if (element != null)
                {
                    Curve locationCurveCurve = LocationUtils.GetLocationCurveCurve(element);
                    if (locationCurveCurve != null)
                    {
                        return locationCurveCurve;
                    }
                    XYZ locationPointPoint = LocationUtils.GetLocationPointPoint(element);
                    if (locationPointPoint == null)
                        locationPointPoint = GarveDex.Geometry.BoundingBoxUtils.GetBoundingBoxMidPoint(element);
                    Line tst = LineUtils.NewLineUnbound(locationPointPoint, v.RightDirection);
                    List<XYZ> boundingBoxMainTst = BoundingBoxUtils.GetBoundingBoxPointsOnCurve(element, tst);
                    return LineUtils.NewLineBound(boundingBoxMainTst[0], boundingBoxMainTst[1]);
                }

            }
            catch
            {

            }
            return null;
        }
    }
}
