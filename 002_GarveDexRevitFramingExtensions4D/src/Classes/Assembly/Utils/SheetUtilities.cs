using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Assembly.Utils
{
    public static partial class SheetUtilities
    {
        /// <summary>
        /// The views placed on the sheet (through its viewports and schedule instances).
        /// </summary>
        public static List<View> GetViewsOnSheet(ViewSheet sheet)
        {
            if (sheet == null)
            {
                return new List<View>();
            }

            return sheet.GetAllPlacedViews().Select(id => sheet.Document.GetElement(id)).OfType<View>().ToList();
        }

        /// <summary>
        /// The viewport that places the view on the sheet, or null where the sheet does not show it.
        /// </summary>
        public static Viewport GetViewport(View view, ViewSheet sheet)
        {
            if (view == null || sheet == null)
            {
                return null;
            }

            return sheet.GetAllViewports().Select(id => sheet.Document.GetElement(id)).OfType<Viewport>()
                .FirstOrDefault(vp => vp.ViewId == view.Id);
        }

        /// <summary>
        /// Fits the open view's content to its window; nothing where the view is not open.
        /// </summary>
        public static void ZoomView(UIView uiView)
        {
            uiView?.ZoomToFit();
        }
    }
}
