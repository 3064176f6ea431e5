using Autodesk.Revit.DB.Structure;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses;

namespace GarveDex.Revit.FramingExtensions4D
{
    /// <summary>
    /// Which tool runs: the kind of host it frames and the material it frames with (its product's framing type).
    /// </summary>
    public static partial class GLOBAL_STATE
    {
        /// <summary>The kind of host the running tool frames; its start sets it.</summary>
        public static FrameHostType FRAME_HOST_TYPE { get; set; }

        /// <summary>The tool runs as the smart walls tool, whose host links are checked against the layers' thickness.</summary>
        public static bool SMART_WALLS { get; set; }

        /// <summary>The framing type of the running tool's product (wood, steel, concrete), as FramingToolIdentity set it.</summary>
        internal static string FramingType { get; set; }

        public static bool IsWall()
        {
            return FRAME_HOST_TYPE is FrameHostType.Wall or FrameHostType.WallFrame or FrameHostType.OnlyWallInTab;
        }

        public static bool IsFloor()
        {
            return FRAME_HOST_TYPE is FrameHostType.Floor or FrameHostType.FloorFrame;
        }

        public static bool IsRoof()
        {
            return FRAME_HOST_TYPE == FrameHostType.RoofFrame;
        }

        public static bool IsFloorRoof()
        {
            return IsFloor() || IsRoof();
        }

        public static bool IsWallOrRoof()
        {
            return IsWall() || IsRoof();
        }

        /// <summary>Steel and concrete tools frame with steel members, the others with wood.</summary>
        public static StructuralMaterialType GetCurrentStructuralMaterialType()
        {
            var framingType = FramingType?.ToLowerInvariant();
            return framingType == "steel" || framingType == "concrete" ? StructuralMaterialType.Steel : StructuralMaterialType.Wood;
        }

        public static bool IsSteelTool()
        {
            return GetCurrentStructuralMaterialType() == StructuralMaterialType.Steel;
        }

        public static bool IsWoodTool()
        {
            return GetCurrentStructuralMaterialType() == StructuralMaterialType.Wood;
        }

        public static bool IsConcreteTool()
        {
            return FramingType?.ToLowerInvariant() == "concrete";
        }

        public static bool IsWoodWall()
        {
            return IsWoodTool() && IsWall();
        }

        public static bool IsWoodFloor()
        {
            return IsWoodTool() && IsFloor();
        }

        public static bool IsWoodRoof()
        {
            return IsWoodTool() && IsRoof();
        }

        public static bool IsFloorConcrete()
        {
            return IsConcreteTool() && IsFloor();
        }
    }
}
