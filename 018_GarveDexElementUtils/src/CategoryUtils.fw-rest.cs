using Autodesk.Revit.DB;
using GarveDex.ElementUtils.ExtensionMethods;

namespace GarveDex.ElementUtils
{
    public static partial class CategoryUtils
    {
        public static Category GetCategory(Document doc, BuiltInCategory bic)
        {
            return Category.GetCategory(doc, bic);
        }

        public static BuiltInCategory GetBuiltInCategory(Category category)
        {
            return category.GetBuiltInCategory();
        }
    }
}
