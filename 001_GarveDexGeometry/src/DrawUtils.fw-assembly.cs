using Autodesk.Revit.DB;

namespace GarveDex.Geometry
{
    public static partial class DrawUtils
    {
        /// <summary>
        /// Draws the curve in the view (a sheet, a section...) as a detail curve.
        /// </summary>
        public static DetailCurve DrawCurveInView(View view, Curve curve)
        {
            return view.Document.Create.NewDetailCurve(view, curve);
        }
    }
}
