using GarveDex.Wpf.Extensions.Attributes;

namespace GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Global.Measure.CutParser.Model
{
    public enum RevitAssemblyViewType
    {
        /// <summary>The assembly views.unknownview</summary>
        [LocalizationKey("enumValueInvalid", "-- None --")]
        Invalid = 8,

        /// <summary>The assembly views.treedortho</summary>
        [LocalizationKey("enumValueTreeDOrtho", "3D Ortho")]
        TreeDOrtho = 1,

        /// <summary>The assembly views.plandetail</summary>
        [LocalizationKey("enumValuePlanDetail", "Plan Detail")]
        PlanDetail,

        /// <summary>The assembly views.detailsectiona</summary>
        [LocalizationKey("enumValueDetailSectionA", "Detail Section A")]
        DetailSectionA,

        /// <summary>The assembly views.detailsectionb</summary>
        [LocalizationKey("enumValueDetailSectionB", "Detail Section B")]
        DetailSectionB,

        /// <summary>The assembly views.schedulepartlist</summary>
        [LocalizationKey("enumValueSchedulePartList", "Part List")]
        SchedulePartList,

        /// <summary>The assembly views.schedulematerialtakeoff</summary>
        [LocalizationKey("enumValueScheduleMaterialakeoff", "Material Takeoff")]
        ScheduleMaterialakeoff,

        /// <summary>The assembly views.sheet</summary>
        [LocalizationKey("enumValueSheet", "Sheet")]
        Sheet,

        /// <summary>The assembly views.elevationothertop</summary>
        [LocalizationKey("enumValueElevationTop", "Elevation Top")]
        ElevationTop = 9,

        /// <summary>The assembly views.elevationotherbottom</summary>
        [LocalizationKey("enumValueElevationBottom", "Elevation Bottom")]
        ElevationBottom,

        /// <summary>The assembly views.elevationotherright</summary>
        [LocalizationKey("enumValueElevationRight", "Elevation Right")]
        ElevationRight,

        /// <summary>The assembly views.elevationotherleft</summary>
        [LocalizationKey("enumValueElevationLeft", "Elevation Left")]
        ElevationLeft,

        /// <summary>The assembly views.elevationotherfront</summary>
        [LocalizationKey("enumValueElevationFront", "Elevation Front")]
        ElevationFront,

        /// <summary>The assembly views.elevationotherback</summary>
        [LocalizationKey("enumValueElevationBack", "Elevation Back")]
        ElevationBack,

        /// <summary>The assembly views.legend</summary>
        [LocalizationKey("enumValueLegend", "Legend")]
        Legend,

        /// <summary>The assembly views.schedulecommon</summary>
        [LocalizationKey("enumValueSingleCategorySchedule", "Schedule")]
        SingleCategorySchedule,

        /// <summary>The assembly views.detailsectionaback</summary>
        [LocalizationKey("enumValueDetailSectionABack", "Detail Section Back (A)")]
        DetailSectionABack,

        /// <summary>The assembly views.detailsectionbright</summary>
        [LocalizationKey("enumValueDetailSectionBRight", "Detail Section Left (B)")]
        DetailSectionBRight,

        /// <summary>The assembly views.plandetailup</summary>
        [LocalizationKey("enumValuePlanDetailUp", "Plan Detail Up")]
        PlanDetailUp,

        /// <summary>The assembly views.floorplan</summary>
        [LocalizationKey("enumValueFloorPlan", "Floor Plan")]
        FloorPlan
    }
}
