/*
 * String tags for L, V, end and T connections. As const fields, their values are compiled into
 * every caller.
 */
namespace GarveDex.Revit.FramingExtensions4D.Forms.PartConfiguration.VM
{
    public static class PartsConstants
    {
        public const string LConnectionTag = "LConnection";

        public const string VConnectionTag = "VConnection";
        public const string EndConnectionTag = "EndConnection";
        public const string TConnectionTag = "TConnection";
    }
}
