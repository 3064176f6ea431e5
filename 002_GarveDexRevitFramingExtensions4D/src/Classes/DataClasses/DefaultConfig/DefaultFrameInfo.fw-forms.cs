using GarveDex.Revit.FramingExtensions4D.Classes.Framing.Bracing;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.Bracing.BraceGroups;

namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
    public partial class DefaultFrameInfo
    {
        public BracingInfo DefaultBracingInfo { get; set; } = new BracingInfo { GroupName = "Bracing" };

        public BracingInfo DefaultCornerBracingInfo { get; set; } = new BracingInfo { GroupName = "CornerBracing" };

        public BraceGroupSettings DefaultBracingGroupSettings { get; set; } = new BraceGroupSettings();
    }
}
