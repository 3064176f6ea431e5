/*
 * Classifies Revit categories against the analytical id list in CategoryUtils and maps categories
 * or elements to a BuiltInCategory, comparing ids as numbers through IntOrLong.
 */
using System.Linq;
using GarveDex.Utilities.Extensions;
using Autodesk.Revit.DB;

namespace GarveDex.ElementUtils.ExtensionMethods;

public static class CategoryExtensionMethods
{
    public static bool IsModelElementCategory(this Category c)
    {
        // Model and annotation tests both exclude analytical ids and then split on
        // AllowsBoundParameters, so a non-analytical category is exactly one of the two.
        return CategoryUtils.analyticalCategoryIds.All(id => id != c.Id.IntOrLong()) && c.AllowsBoundParameters;
    }

    public static bool IsAnnotationCategory(this Category c)
    {
        return CategoryUtils.analyticalCategoryIds.All(id => id != c.Id.IntOrLong()) && !c.AllowsBoundParameters;
    }

    public static bool IsAnalyticalCategory(this Category c)
    {
        return CategoryUtils.analyticalCategoryIds.Any(id => id == c.Id.IntOrLong());
    }

    public static BuiltInCategory GetBuiltInCategory(this Element? element) => element?.Category?.GetBuiltInCategory() ?? BuiltInCategory.INVALID;

    public static BuiltInCategory GetBuiltInCategory(this Category category)
    {
        if (category is null || category.Id == ElementId.InvalidElementId)
            return BuiltInCategory.INVALID;

        return category.BuiltInCategory;
    }
}
