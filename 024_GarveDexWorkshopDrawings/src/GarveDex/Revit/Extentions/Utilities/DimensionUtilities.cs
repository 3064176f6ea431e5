using Autodesk.Revit.DB;

namespace GarveDex.Revit.Extentions.Utilities
{
    public static partial class DimensionUtilities
    {
        /// <summary>
        /// A dimension shows in the view it is drawn in.
        /// </summary>
        public static bool IsDimensionVisibleInView(View view, Dimension dimension)
        {
            return view != null && dimension?.OwnerViewId == view.Id;
        }
    }
}
