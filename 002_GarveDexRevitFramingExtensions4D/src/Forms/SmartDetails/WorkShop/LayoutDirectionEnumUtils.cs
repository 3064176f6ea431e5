/*
 * Decides which layout directions a smart-details rule may use and which directions count as
 * disabled. IsLayoutDirectionAllowed starts from four directions open to every rule and widens
 * that set based on the rule kind, its connection type, the isLayout flag and the global tool
 * type. AllowRealIntersectionAsYLayout supplies the condition for one of those widenings.
 */
using GarveDex.Revit.FramingExtensions4D.Forms.SmartDetails.Model;
using GarveDex.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
using GarveDex.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;

namespace GarveDex.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop
{
    public static class LayoutDirectionEnumUtils
    {
        
        public static bool IsLayoutDirectionAllowed(LayoutDirection layoutdirectionEnum, SDRule rule , bool isLayout = true)

        {
            var retVal = layoutdirectionEnum is LayoutDirection.RealIntersectionAsYlayout 
                         or LayoutDirection.Start 
                         or LayoutDirection.End 
                         or LayoutDirection.StartEnd;

            // RealIntersection is added only when isLayout is false and the rule is point-based
            // with a virtual-intersection connection type.
            if (!isLayout && AllowRealIntersectionAsYLayout(rule))
                retVal = retVal || layoutdirectionEnum == LayoutDirection.RealIntersection;

            // ByGravityPoint is added for point-based rules only while the global tool type is
            // smart details.
            if (rule.IsPointBased() &&  SmartDetailsGlobalSettings.SmartDetailsToolType.IsSmartDetails()) 
                retVal = retVal || layoutdirectionEnum == LayoutDirection.ByGravityPoint;

            // ConnectionCenter is added only for height or side point rules whose connection type
            // is FloorPerimeter.
            if ((rule.IsHeightPointRule() || rule.IsSidePointRule()) && rule.ConnTypeSettings.ConnectionType == ConnectionType.FloorPerimeter)
                retVal = retVal || layoutdirectionEnum == LayoutDirection.ConnectionCenter;
                



            return retVal;
        }

        public static bool AllowRealIntersectionAsYLayout(SDRule rule)
        {
            return rule.IsPointBased() && rule.ConnTypeSettings.ConnectionType.IsVirtualIntersectionType();
         }

    


        /// <summary>
        /// Center, ConnectionCenter and ConnectedEnd return true. Every other direction returns
        /// false.
        /// </summary>
        public static bool IsLayoutRuleDisabled(this LayoutDirection layoutDirection)
        {
            switch (layoutDirection)
            {
                case LayoutDirection.Center:
                case LayoutDirection.ConnectionCenter:
                case LayoutDirection.ConnectedEnd:
                    return true;

            }

            return false;
        }


    }
}
