namespace GarveDex.Revit.FramingExtensions4D
{
    public static partial class GLOBAL_STATE
    {
        /// <summary>The kind of product the running tool is; its start sets it.</summary>
        public static WallPlusType WPT { get; set; }

        /// <summary>The minor version of the running tool's installed package; its start sets it.</summary>
        public static int VersionMinor { get; set; }
    }
}
