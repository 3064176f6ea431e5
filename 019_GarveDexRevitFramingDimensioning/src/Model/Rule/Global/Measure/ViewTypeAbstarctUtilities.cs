/*
 * Maps an assembly view type to one of three abstract view orientations, or INVALID for types it
 * does not recognise.
 */
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Global.Measure.CutParser.Model;

namespace GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Global.Measure
{
    public static class ViewTypeAbstarctUtilities
    {
        public static ViewTypeAbstarct GetViewPosition(RevitAssemblyViewType assViewType)
        {
            // Detail-section and plan-detail checks run before the switch. A value they recognise
            // is mapped there, whatever its elevation case would be; anything else unmatched falls
            // to INVALID.
            if (assViewType.IsDetailSectionA()) return ViewTypeAbstarct.FrontBack;
            if (assViewType.IsDetailSectionB()) return ViewTypeAbstarct.LeftRight;
            if (assViewType.IsPlanDetail()) return ViewTypeAbstarct.TopBottom;
            switch (assViewType)
            {
                case RevitAssemblyViewType.ElevationFront:
                case RevitAssemblyViewType.ElevationBack:
                    return ViewTypeAbstarct.FrontBack;
                case RevitAssemblyViewType.ElevationTop:
                case RevitAssemblyViewType.ElevationBottom:
                    return ViewTypeAbstarct.TopBottom;
                case RevitAssemblyViewType.ElevationRight:
                case RevitAssemblyViewType.ElevationLeft:
                    return ViewTypeAbstarct.LeftRight;
                default:
                    return ViewTypeAbstarct.INVALID;
            }
        }

    }
}
