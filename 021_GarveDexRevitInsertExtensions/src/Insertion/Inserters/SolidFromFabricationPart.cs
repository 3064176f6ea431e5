/*
 * Builds an approximate solid for a fabrication part by extruding its end connector's profile
 * along the part's location curve. A rectangular connector gives a box from its width, height and
 * coordinate axes; any other shape gives a cylinder. The result is null when the part is null or
 * any step throws, and PointDetailOnFabricationInserter then falls back to the layout location.
 */
using Autodesk.Revit.DB;
using GarveDex.ElementUtils;
using GarveDex.Geometry;
using GarveDex.Geometry.Extensions;
using GarveDex.MepUtils;
using GarveDex.Utilities;
using FabricationPart = Autodesk.Revit.DB.FabricationPart;
using Line = Autodesk.Revit.DB.Line;
using Plane = Autodesk.Revit.DB.Plane;

namespace GarveDex.Revit.InsertExtensions.Insertion.Inserters;

public class SolidFromFabricationPart
{
    public static Solid GetSolid(FabricationPart fab)
    {
        Solid solid = null;
        try
        {
            if (fab != null)
            {
                // The location curve supplies the extrusion's start point, length and direction.
                var curve = fab.GetLocationCurveCurve();
                // The first End-type connector provides the profile. A part with none throws
                // below, and the catch returns null.
                var conn = fab.ConnectorManager.Connectors.GetConnectors()
                    .FirstOrDefault(x => x.ConnectorType == ConnectorType.End);
                var start = curve.GetEndPoint(0);
                var length = curve.ApproximateLength;
                var dir = curve.Direction();
                if (conn.Shape == ConnectorProfileType.Rectangular)
                {
                    var rotation = conn.CoordinateSystem.BasisX;
                    var h = conn.CoordinateSystem.BasisY;


                    var w = conn.Width;
                    var he = conn.Height;

                    // The first corner lies half the height along BasisY and half the width
                    // against BasisX from the start. With width 2 and height 1 it sits at start +
                    // 0.5·Y − 1·X, and point2 at start + 0.5·Y + 1·X.
                    var point = start + h * he / 2 + rotation.Negate() * w / 2;
                    var point2 = point + rotation * w;
                    var point3 = point + h.Negate() * he;
                    var point4 = point2 + h.Negate() * he;

                    // The corners are chained in order around the rectangle so the loop closes for
                    // extrusion.
                    var nc = new CurveLoop();
                    nc.Append(Line.CreateBound(point, point2));
                    nc.Append(Line.CreateBound(point2, point4));
                    nc.Append(Line.CreateBound(point4, point3));
                    nc.Append(Line.CreateBound(point3, point));

                    // The profile is extruded from the curve start by the curve's approximate
                    // length along its direction.
                    solid = GeometryCreationUtilities.CreateExtrusionGeometry(new List<CurveLoop> { nc },
                        dir,
                        length);
                }
                else
                {
                    // The radius is the larger of the connector radius and half of a part
                    // parameter read by raw enum value, so a zero connector radius still takes the
                    // parameter's size.
                    var radius = DoubleUtilities.GetMax(new double[]
                    {
                        conn.Radius,
                        fab.GetParameterValueAsDoubleNotNullable((BuiltInParameter)(-1140238))/2
                    });
                    // The cylinder's base plane is normal to the curve direction at the start
                    // point.
                    solid = SolidUtilities.CreateCylinder(start,
                        Plane.CreateByNormalAndOrigin(dir, start), radius,
                        length);
                }
            }
        }
        catch
        {
            // ignored
        }

        return solid;
    }
}
