/*
 * Category tests and lookups for elements. An element matches a built-in category when the value
 * of its category id equals the enum's numeric value. The set overloads return true when any one
 * category matches, so an empty set gives false.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using GarveDex.ElementUtils.ExtensionMethods;

namespace GarveDex.ElementUtils
{
    public static class CategoryUtils
    {
        /// <summary>
        /// The ids of the categories of the analytical model.
        /// </summary>
        public static readonly List<long> analyticalCategoryIds = new List<long>
        {
            (long)BuiltInCategory.OST_AnalyticalLinks,
            (long)BuiltInCategory.OST_AnalyticalMember,
            (long)BuiltInCategory.OST_AnalyticalNodes,
            (long)BuiltInCategory.OST_AnalyticalOpening,
            (long)BuiltInCategory.OST_AnalyticalPanel
        };

        public static bool IsElementOfCategory(Element element, BuiltInCategory category)
        {
            // A null element, or one whose Category is null, never matches; the comparison is made
            // on the 64-bit id value.
            return element?.Category != null && element.Category.Id.Value == (long)category;
        }

        public static bool IsElementOfCategory(Element element, IEnumerable<BuiltInCategory> categories)
        {
            // This overload stops at the first category that matches. Null elements are handled by
            // the single-category test it calls.
            return categories.Any(category => IsElementOfCategory(element, category));
        }

        public static Category GetCategory(Document doc, BuiltInCategory bic)
        {
            return Category.GetCategory(doc, bic);
        }

        public static BuiltInCategory GetBuiltInCategory(Category category)
        {
            return category.GetBuiltInCategory();
        }

        /// <summary>
        /// Whether the element is of one of the categories.
        /// </summary>
        public static bool IsElementOfCategory(this Element element, params BuiltInCategory[] categories)
        {
            // Because of params, this can be called with no categories at all, which yields false.
            return categories.Any(category => IsElementOfCategory(element, category));
        }
    }
}
