using GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.Managers.xx;

namespace GarveDex.Revit.FramingExtensions4D
{
    public static partial class GLOBAL_STATE
    {
        /// <summary>The shop drawing settings that follow the tool settings; applied again when the framing configurations close.</summary>
        public static FramingAddinInfo FRAMING_ASSEMBLIES_DYNAMIC_SETTINGS { get; set; }
    }
}
