using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;

namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
    /// <summary>
    /// The settings common to a whole framing configuration: its kind and material, and the types of its vertical
    /// elements (this) and horizontal plates.
    /// </summary>
    public class CommonFramingSettings : CommonTypeInfoBase
    {
        public ConfigurationType ConfigType { get; set; }

        /// <summary>The structural material (as its number) that the configuration frames with: that of the tool that made it.</summary>
        public int MaterialClass { get; set; } = (int)GLOBAL_STATE.GetCurrentStructuralMaterialType();

        public bool FramePanels { get; set; }

        public bool UseForAllFramingElementsStud { get; set; }

        public bool UseForAllFramingElementsPlate { get; set; }

        public CommonTypeInfoBase HorizontalPlatesTypeInfo { get; set; } = new CommonTypeInfoBase { GroupName = "GroupHorizontalCommonType" };
    }
}
