using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace GarveDex.ElementUtils
{
    public static partial class PointPickerUtils
    {
        /// <summary>
        /// The point the user picks, on the plane of the active view (through its origin, across its direction);
        /// null when the pick is cancelled.
        /// </summary>
        public static XYZ PickPointOnViewPlane(UIDocument uiDoc, string prompt)
        {
            try
            {
                var point = uiDoc.Selection.PickPoint(prompt);
                var view = uiDoc.ActiveView;
                return point - view.ViewDirection * view.ViewDirection.DotProduct(point - view.Origin);
            }
            catch (Autodesk.Revit.Exceptions.OperationCanceledException)
            {
                return null;
            }
        }
    }
}
