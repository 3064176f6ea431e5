using Autodesk.Revit.DB;
using GarveDex.Utilities.Extensions;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule;

namespace GarveDex.Revit.FramingDimensioning.BusinessLogic.Comparers.Equality
{
    /// <summary>
    /// The group (<see cref="ViewRuleGroupId"/>) a measure configuration's rules place an element in, where a rule
    /// measures a group of elements instead of a category: columns, line based, face based, hosted and point based
    /// family instances.
    /// </summary>
    public static class ElementGroupingByMeasureConfig
    {
        /// <summary>The element's group, or -1 where it is in none.</summary>
        public static int GetGroupId(Element element)
        {
            if (IsColumn(element))
            {
                return (int)ViewRuleGroupId.Columns;
            }
            if (element is FamilyInstance instance)
            {
                if (instance.Location is LocationCurve)
                {
                    return (int)ViewRuleGroupId.LineBased;
                }
                if (instance.HostFace != null)
                {
                    return (int)ViewRuleGroupId.PointFaceBased;
                }
                return (int)(instance.Host != null ? ViewRuleGroupId.HostedPointBaseDetails : ViewRuleGroupId.PointBasedElement);
            }
            return -1;
        }

        public static bool IsColumn(Element element)
        {
            long? category = element?.Category?.Id.IntOrLong();
            return category == (long)BuiltInCategory.OST_Columns || category == (long)BuiltInCategory.OST_StructuralColumns;
        }
    }
}
