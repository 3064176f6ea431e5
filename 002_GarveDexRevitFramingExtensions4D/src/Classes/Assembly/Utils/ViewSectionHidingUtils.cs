using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Assembly.Utils
{
    public static partial class ViewSectionHidingUtils
    {
        /// <summary>
        /// The elements that stand for the section view in the model (its viewers, of its name); the view itself
        /// where the document holds none, as moving the view then moves its frame.
        /// </summary>
        public static List<Element> GetAllViewersFromView(View view)
        {
            var viewers = new FilteredElementCollector(view.Document).OfCategory(BuiltInCategory.OST_Viewers)
                .Where(e => e.Name == view.Name)
                .ToList();
            return viewers.Count > 0 ? viewers : new List<Element> { view };
        }
    }
}
