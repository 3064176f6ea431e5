using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace GarveDex.ElementUtils
{
    public static partial class LineStyleUtils
    {
        /// <summary>
        /// The line styles of the document: the styles of the Lines category and its subcategories.
        /// </summary>
        public static List<GraphicsStyle> GetLineStyles(this Document doc)
        {
            return new FilteredElementCollector(doc).OfClass(typeof(GraphicsStyle)).Cast<GraphicsStyle>()
                .Where(s => s.GraphicsStyleCategory?.Parent?.Id == Category.GetCategory(doc, BuiltInCategory.OST_Lines).Id)
                .ToList();
        }
    }
}
