using Autodesk.Revit.DB;

namespace GarveDex.Revit.FramingExtensions4D
{
    public static partial class GLOBAL_STATE
    {
        /// <summary>
        /// The category of the hosts the running tool frames.
        /// </summary>
        public static BuiltInCategory GetBuiltinCategoryOfTool()
        {
            return IsFloor() ? BuiltInCategory.OST_Floors : IsRoof() ? BuiltInCategory.OST_Roofs : BuiltInCategory.OST_Walls;
        }

        /// <summary>
        /// The kind of host the running tool frames as the framing parameters and image names write it: Wall, Floor or Roof.
        /// </summary>
        public static string GetToolFrameHostString()
        {
            return IsFloor() ? "Floor" : IsRoof() ? "Roof" : "Wall";
        }

        public static string GetFrameHostString()
        {
            return GetToolFrameHostString();
        }
    }
}
