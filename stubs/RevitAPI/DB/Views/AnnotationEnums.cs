// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
namespace Autodesk.Revit.DB
{
    public enum DimensionStyleType { Linear, LinearFixed }

    public enum TagMode { TM_ADDBY_CATEGORY }

    public enum TagOrientation { Horizontal, Vertical }

    public enum LeaderEndCondition { Attached, Free }

    public enum TextAlignFlags { TEF_ALIGN_LEFT, TEF_ALIGN_RIGHT, TEF_ALIGN_CENTER }

    public enum ImageTypeSource { Import }
}
