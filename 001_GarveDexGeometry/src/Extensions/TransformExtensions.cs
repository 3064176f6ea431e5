/*
 * Adds Transform helpers: an identity test, moving a point-located element by a transform, and
 * drawing a transform's axes in the active view.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using GarveDex.Collection.Extensions.Linq;
using GarveDex.Utilities;
using GarveDex.Utilities.Extensions;

namespace GarveDex.Geometry.Extensions;

public static class TransformExtensions
{
    public static bool IsNotIdentity(this Transform tr)
    {
        return !tr.IsIdentity;
    }

    public static void OfLocationPoint(this Transform tr, Element e)
    {
        // For an element whose Location is not a LocationPoint, lp is null and the next line
        // throws. Assigning Point moves the element in the document.
        var lp = e.Location as LocationPoint;
        var p = tr.OfPoint(lp.Point);
        lp.Point = p;
    }

    public static void Visualize(this Transform transform, Document doc)
    {
        var colors = new List<Color> {
            new Color(255, 0, 0),
            new Color(0, 255, 0),
            new Color(0, 0, 255)
        };

        // Each basis vector becomes a line from the origin, colored red, green and blue for bases
        // 0, 1 and 2. Creating DirectShape elements requires an open transaction.
        for (var i = 0; i < 3; i++) {
            var vector = transform.get_Basis(i);
            var line = Line.CreateBound(transform.Origin, transform.Origin + vector);

            var directShape = DirectShape.CreateElement(doc, ElementIdWrapper.Create(-2000151));
            directShape.SetShape(new List<GeometryObject> { line });

            var ogs = new OverrideGraphicSettings();
            ogs.SetProjectionLineColor(colors[i]);

            doc.ActiveView.SetElementOverrides(directShape.Id, ogs);
        }

        transform.Origin.Visualize(doc);
    }
}
