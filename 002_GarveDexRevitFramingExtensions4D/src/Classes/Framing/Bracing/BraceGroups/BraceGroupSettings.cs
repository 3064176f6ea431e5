using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Framing.Bracing.BraceGroups
{
    /// <summary>The stored settings of a brace group: the type of its braces and the type of its horizontal members.</summary>
    public class BraceGroupSettings : CommonTypeInfoBase
    {
        public CommonTypeInfoBase HorizontalType { get; set; } = new CommonTypeInfoBase { GroupName = "HorizontalTypeVm" };

        /// <summary>A bridging nogging of the horizontal type is added in each bay of the group, cut by its brace.</summary>
        public bool AddBridgingNogging { get; set; }
    }
}
