using Autodesk.Revit.DB.Structure;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses;
using System.IO;
using GarveDex.Revit.FramingExtensions4D.Classes.Library;
using GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.Managers;
using Autodesk.Revit.DB;
using GarveDex.Revit.FramingExtensions4D.Classes.Selection;

namespace GarveDex.Revit.FramingExtensions4D
{
    /// <summary>
    /// The state of the framing tool that runs: which tool it is and what its edition allows.
    /// </summary>
    public static class GLOBAL_STATE
    {
        /// <summary>
        /// The tool runs as the Ralvolix tool, which has no part assemblies, part resets or sheathing.
        /// </summary>
        public static bool IsRalvolixTool { get; set; }

        /// <summary>
        /// The edition is the light (LT) one, whose commands that need the full edition are disabled.
        /// </summary>
        public static bool IsLTVersionEdition { get; set; }

        public static bool IsLTVersion()
        {
            return IsLTVersionEdition;
        }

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

        /// <summary>
        /// The installed family library is the 2020 one: it holds the new main families folder.
        /// </summary>
        public static bool IsNew2020LibrarySystem()
        {
            return Directory.Exists(Path.Combine(LoadFramingTypesFromLibraryService.GetPathToFamilyLibraryDatabase(),
                LoadFramingTypesFromLibraryService.NewWoodSystemMainFamilies));
        }

        /// <summary>
        /// The library dialog shows the images of the 2020 library, where that library is installed.
        /// </summary>
        public static bool IsNew2020LibrarySystemImages()
        {
            return IsNew2020LibrarySystem();
        }

        /// <summary>The shop drawing settings that follow the tool settings; applied again when the framing configurations close.</summary>
        public static FramingAddinInfo FRAMING_ASSEMBLIES_DYNAMIC_SETTINGS { get; set; }

        /// <summary>
        /// The tool frames the kind of host that the frame's host is (a floor, a roof, else a wall).
        /// </summary>
        public static void SetFrameHostType(WallAndFrames frame)
        {
            var host = frame?.FrameHost?.DirectFrameHost;
            if (host == null)
                return;
            FRAME_HOST_TYPE = host is Floor ? FrameHostType.FloorFrame : host is RoofBase ? FrameHostType.RoofFrame : FrameHostType.WallFrame;
        }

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

        /// <summary>
        /// The tool runs as the Rockwool tool, which has no details on vertical faces.
        /// </summary>
        public static bool IsRockwoolTool { get; set; }

        /// <summary>
        /// The product that runs the tool; its start sets it.
        /// </summary>
        public static WallPlusType WPT { get; set; }

        /// <summary>
        /// The minor version of the installed package (which popups it has shown).
        /// </summary>
        public static int VersionMinor { get; set; }

        /// <summary>
        /// Whether studs split by the tool keep a gap between their parts: studs are split where walls are framed.
        /// </summary>
        public static bool IsSplitGapsEnabled() => IsWall();

        /// <summary>The types that a configuration's type lists offer: the framing types of the document.</summary>
        public static Autodesk.Revit.DB.ElementFilter GetFamilyFilter(Autodesk.Revit.DB.Document doc, Classes.DataClasses.DefaultConfig.Config.ConfigurationType ct)
            => new Autodesk.Revit.DB.ElementCategoryFilter(Autodesk.Revit.DB.BuiltInCategory.OST_StructuralFraming);

        /// <summary>
        /// Whether a configuration of this kind offers only the types the filter passes; one of no kind (NONE) offers
        /// the type it names too.
        /// </summary>
        public static bool GetFamilyStrictByFiltervalue(Classes.DataClasses.DefaultConfig.Config.ConfigurationType ct)
            => ct != Classes.DataClasses.DefaultConfig.Config.ConfigurationType.NONE;
    }
}
