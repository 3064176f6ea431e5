using Autodesk.Revit.DB;

namespace GarveDex.ElementUtils
{
    public static partial class ViewUtils
    {
        /// <summary>
        /// Shows again what the view hides or isolates for the while.
        /// </summary>
        public static void DisableTemporaryHideIsolate(View view)
        {
            if (view.IsInTemporaryViewMode(TemporaryViewMode.TemporaryHideIsolate))
                view.DisableTemporaryViewMode(TemporaryViewMode.TemporaryHideIsolate);
        }

        /// <summary>
        /// The view projects in parallel: any but a perspective 3D view.
        /// </summary>
        public static bool IsOrthographic(View view)
        {
            return view != null && !(view is View3D view3D && view3D.IsPerspective);
        }
    }
}
