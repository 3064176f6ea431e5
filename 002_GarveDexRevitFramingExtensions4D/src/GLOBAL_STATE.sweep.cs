namespace GarveDex.Revit.FramingExtensions4D
{
    /// <summary>
    /// Which product runs the framing tool.
    /// </summary>
    public enum WallPlusType
    {
        Framing,
        Concrete
    }

    public static partial class GLOBAL_STATE
    {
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
