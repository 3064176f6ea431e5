// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
namespace Autodesk.Revit.DB
{
    /// <summary>The built-in parameters that the project names, numbered here (a parameter's id is its value).</summary>
    public enum BuiltInParameter
    {
        INVALID = -1,
        DIM_DISPLAY_EQ = -1000001,
        DIM_STYLE_DIM_LINE_SNAP_DIST = -1000002,
        DOOR_NUMBER = -1000003,
        ELEM_CATEGORY_PARAM = -1000004,
        END_EXTENSION = -1000005,
        FAMILY_HOSTING_BEHAVIOR = -1000006,
        HOST_ID_PARAM = -1000007,
        HOST_VOLUME_COMPUTED = -1000008,
        INSTANCE_FREE_HOST_OFFSET_PARAM = -1000009,
        LINEAR_DIM_TYPE = -1000010,
        REBAR_BAR_DIAMETER = -1000011,
        ROOM_NAME = -1000012,
        START_EXTENSION = -1000013,
        STRUCTURAL_COPING_DISTANCE = -1000014,
        SYMBOL_FAMILY_NAME_PARAM = -1000015,
        TEXT_FONT = -1000016,
        TEXT_SIZE = -1000017,
        TEXT_STYLE_BOLD = -1000018,
        TEXT_STYLE_ITALIC = -1000019,
        TEXT_STYLE_UNDERLINE = -1000020,
        TEXT_WIDTH_SCALE = -1000021,
        VIEWER_BOUND_OFFSET_FAR = -1000022,
        VIEWER_CROP_REGION = -1000023,
        VIEWER_CROP_REGION_VISIBLE = -1000024,
        VIEWER_DETAIL_NUMBER = -1000025,
        VIEWPORT_DETAIL_NUMBER = -1000026,
        VIEW_DETAIL_LEVEL = -1000027,
        VIEW_DETAIL_LEVEL_ANNOTATION_REDUCTION = -1000028,
        VIEW_SCALE = -1000029,
        STRUCTURAL_MATERIAL_PARAM = -1001001,
        ALL_MODEL_MARK = -1002101,
        WALL_USER_HEIGHT_PARAM = -1003001,
        DPART_HEIGHT_COMPUTED = -1019001,
        DPART_LENGTH_COMPUTED = -1019002,
        DPART_MATERIAL_ID_PARAM = -1019003,
    }
}
