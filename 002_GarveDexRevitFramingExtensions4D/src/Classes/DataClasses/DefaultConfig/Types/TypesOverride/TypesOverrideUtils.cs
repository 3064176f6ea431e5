using GarveDex.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;

namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Types.TypesOverride
{
    /// <summary>
    /// A custom connection's beams take the common type (and depth by core) that the configuration uses for all its
    /// framing elements; while it is used for all, the connection's own choice is read-only.
    /// </summary>
    public static class TypesOverrideUtils
    {
        public static void OverrideType(CustomConnectionBase connection, string typeUid) => connection.OverrideTypeUID = typeUid;

        public static void OverrideDepthByCore(CustomConnectionBase connection, bool depthByCore) => connection.OverrideDepthByCore = depthByCore;

        public static void SetReadOnlyForOverriden(CustomConnectionBase connection, bool readOnly)
        {
            if (connection != null)
                connection.IsOverrideReadOnly = readOnly;
        }
    }
}
