using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using GarveDex.ElementUtils;

namespace GarveDex.Revit.FramingExtensions4D.Classes.TrimExtend
{
    /// <summary>
    /// Finds the framing that lies at a point: the line-based structural framing elements whose location line passes
    /// within half their section of it, the one with an end nearest the point first.
    /// </summary>
    public class ElementNeaerPointDetector : IElementNeaerPointDetector
    {
        public IEnumerable<Element> GetElementsNearEnd(XYZ location, Document doc, ElementId exclude)
        {
            if (location == null)
            {
                return Enumerable.Empty<Element>();
            }

            return new FilteredElementCollector(doc).OfCategory(BuiltInCategory.OST_StructuralFraming).WhereElementIsNotElementType()
                .Where(e => e.Id != exclude && (e.Location as LocationCurve)?.Curve is Line)
                .Where(e => ((Line)((LocationCurve)e.Location).Curve).Distance(location) <= System.Math.Max(0.01, System.Math.Max(e.GetBeamB(), e.GetBeamH()) / 2))
                .OrderBy(e => DistanceToNearEnd(e, location))
                .ToList();
        }

        private static double DistanceToNearEnd(Element element, XYZ location)
        {
            var curve = ((LocationCurve)element.Location).Curve;
            return System.Math.Min(curve.GetEndPoint(0).DistanceTo(location), curve.GetEndPoint(1).DistanceTo(location));
        }
    }
}
