using System.Linq;
using Autodesk.Revit.DB;

namespace GarveDex.ElementUtils
{
    public static partial class CategoryUtils
    {
        /// <summary>
        /// Whether the element is of one of the categories.
        /// </summary>
        public static bool IsElementOfCategory(this Element element, params BuiltInCategory[] categories)
        {
            return categories.Any(category => IsElementOfCategory(element, category));
        }
    }
}
