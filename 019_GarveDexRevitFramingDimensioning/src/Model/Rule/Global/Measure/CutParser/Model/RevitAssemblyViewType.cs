/*
 * Names assembly and other view types, each with a distinct integer value from 1 to 120 and none
 * at 0. The first twenty members carry LocalizationKey attributes that pair a key with an English
 * caption; the members after FloorPlan carry none. Values after ElevationTop are implicit, so they
 * depend on member order.
 */
using GarveDex.Wpf.Extensions.Attributes;

namespace GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Global.Measure.CutParser.Model
{
    /// <summary>
    /// Invalid takes 8 explicitly and ElevationTop is pinned to 9, so Sheet at 7 is followed by 9
    /// and nothing collides with Invalid; without the explicit 9, ElevationTop would also be 8. No
    /// member is 0, so default(RevitAssemblyViewType) and an unset field name no member, and
    /// Invalid has to be assigned explicitly.
    /// </summary>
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
        FloorPlan,

        // The assembly and smart view types that the framing engine (002) names.
        AXONOMETRISCH_HOOG,
        /// <summary>
        /// Implicit numbering continues from FloorPlan at 20: AXONOMETRISCH_HOOG is 21 and this
        /// member is 22. Inserting or removing any line in this list changes the value of every
        /// member after it.
        /// </summary>
        AXONOMETRISCH_LAAG,
        AlignedA,
        AlignedB,
        AlignedC,
        AlignedD,
        AssemblyCut,
        AssemblyElevation,
        AssemblyHardware,
        AssemblySheet,
        AssemblyViewOnSheet,
        AssemblyViewSheet,
        AutoDetect,
        Back,
        BackElevation,
        BackView,
        Bottom,
        BottomElevation,
        BottomOrFloor,
        BottomView,
        CodeForcedBoards,
        Create3DOrthographic,
        CreateMaterialTakeoff,
        CreatePartList,
        CreateSheet,
        CurvedWallFreeSectionView,
        CutA0,
        CutA90,
        CutB90,
        /// <summary>
        /// DETAIL, 50, and Detail, 51, are separate members because C# names are case-sensitive; in
        /// the same way SHEET, 94, differs from Sheet, 7.
        /// </summary>
        DETAIL,
        Detail,
        DetailBottom,
        DetailLeft,
        DetailRight,
        DetailSectionC,
        DetailSpecial,
        Drafting,
        EastElevationView,
        /// <summary>
        /// Elevation_Back and the other underscore names, 59 to 62, are separate from
        /// ElevationBack, 14, and its siblings.
        /// </summary>
        Elevation_Back,
        Elevation_Bottom,
        Elevation_Front,
        Elevation_Top,
        End,
        FramedToCategory,
        FramedToRevitView,
        /// <summary>
        /// Front, FrontElevation and FrontView are three separate values: 66, 67 and 68.
        /// </summary>
        Front,
        FrontElevation,
        FrontView,
        FullPanelAndDetailSchedule,
        GenericModel,
        Insulation,
        LEGGEN,
        Left,
        LeftElevation,
        LeftView,
        LegendView,
        LookDown,
        LookDownRotated,
        LookUp,
        LookUpRotated,
        MAKESHIFT_3D,
        MATERIAL,
        MaterialHatch,
        MaterialHatchFront,
        MaterialHatchLeft,
        Model3DView,
        NoChange,
        PERSPECTIEF,
        Plan,
        Right,
        RightElevation,
        RightView,
        SCHEDULE_PART,
        SHEET,
        ScheduleAssemblyViews,
        ScheduleExistingMaterialTakeOff,
        ScheduleNewMaterialTakeOff,
        ScheduleView,
        SchelduleWall,
        SectionA,
        SectionB,
        SectionView1,
        SectionView2,
        SectionView3,
        SectionView4,
        SheetPlanView,
        SummaryAssemblySheet,
        SummaryHardware,
        Title,
        Top,
        TopElevation,
        TopOfPlate,
        TopView,
        /// <summary>
        /// Unknown is 114 and differs from Invalid, 8, so code that checks for an unidentified view
        /// has to pick which of the two it tests.
        /// </summary>
        Unknown,
        UnrotatedSideElevation,
        VISTA,
        View3D,
        ViewSection_Left,
        ViewSection_Right,
        /// <summary>
        /// Last member, with value 120; adding new members after it keeps every existing value the
        /// same.
        /// </summary>
        WestElevationView
    }
}
