using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace GarveDex.ElementUtils
{
    public static partial class DocumentUtils
    {
        /// <summary>
        /// The section views (not templates) whose crop box an assembly view can take, by title.
        /// </summary>
        public static List<View> GetViewsForCropSettings(this Document doc)
        {
            return new FilteredElementCollector(doc).OfClass(typeof(ViewSection)).Cast<View>()
                .Where(v => !v.IsTemplate && v.CropBox != null)
                .OrderBy(v => v.Title)
                .ToList();
        }
    }
}
