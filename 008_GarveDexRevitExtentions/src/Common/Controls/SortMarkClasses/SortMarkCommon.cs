using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace GarveDex.Revit.Extentions.Common.Controls.SortMarkClasses
{
    public static class SortMarkCommon
    {
        /// <summary>
        /// The model elements (no types) of the category in the document.
        /// </summary>
        public static List<Element> GetElementsByCategory(Document doc, Category category)
        {
            return new FilteredElementCollector(doc).OfCategoryId(category.Id).WhereElementIsNotElementType().ToElements().ToList();
        }
    }
}
