using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace GarveDex.Geometry
{
    /// <summary>
    /// Draws points, vectors, curves, planes and solids into the model as model curves, to show geometry while working
    /// on it.
    /// </summary>
    public static class DrawUtils
    {
        public static ModelCurve DrawLine(Document doc, XYZ start, XYZ end)
        {
            return DrawCurve(doc, LineUtils.NewLineBound(start, end));
        }

        public static ModelCurve DrawVector(Document doc, XYZ start, XYZ direction)
        {
            return DrawLine(doc, start, start + direction);
        }

        /// <summary>
        /// A cross of three short lines along X, Y and Z, each <paramref name="length"/> long, centred on the point.
        /// </summary>
        public static void DrawPoint(Document doc, XYZ point, double length)
        {
            foreach (var axis in new[] { XYZ.BasisX, XYZ.BasisY, XYZ.BasisZ })
            {
                DrawLine(doc, point - axis * (length / 2), point + axis * (length / 2));
            }
        }

        /// <summary>
        /// The plane's origin with its X and Y vectors and its normal.
        /// </summary>
        public static void DrawPlane(Document doc, Plane plane)
        {
            DrawVector(doc, plane.Origin, plane.XVec);
            DrawVector(doc, plane.Origin, plane.YVec);
            DrawVector(doc, plane.Origin, plane.Normal);
        }

        /// <summary>
        /// Every edge of the solid.
        /// </summary>
        public static void DrawSolid(Document doc, Solid solid)
        {
            foreach (Edge edge in solid.Edges)
            {
                DrawCurve(doc, edge.AsCurve());
            }
        }

        public static ModelCurve DrawCurve(Document doc, Curve curve)
        {
            return doc.Create.NewModelCurve(curve, SketchPlane.Create(doc, GetPlaneOfCurve(curve)));
        }

        /// <summary>
        /// A plane that holds the curve: an arc's own plane, else one through the line (vertical where the line is not).
        /// </summary>
        private static Plane GetPlaneOfCurve(Curve curve)
        {
            var start = curve.GetEndPoint(0);
            if (curve is Arc arc)
            {
                return Plane.CreateByNormalAndOrigin(arc.Normal, arc.Center);
            }

            var direction = VectorUtils.GetVector(start, curve.GetEndPoint(1));
            var side = VectorUtils.IsVertical(direction) ? XYZ.BasisX : XYZ.BasisZ;
            return Plane.CreateByNormalAndOrigin(direction.CrossProduct(side).Normalize(), start);
        }

        /// <summary>
        /// Draws the curve in the view (a sheet, a section...) as a detail curve.
        /// </summary>
        public static DetailCurve DrawCurveInView(View view, Curve curve)
        {
            return view.Document.Create.NewDetailCurve(view, curve);
        }
    }
}
