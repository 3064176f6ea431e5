using GarveDex.Revit.FramingExtensions4D.Classes.Framing.Bracing;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.Bracing.BraceGroups;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;

namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
    public partial class DefaultFrameInfo
    {
        public BracingInfo DefaultBracingInfo { get; set; } = new BracingInfo { GroupName = "Bracing" };

        public BracingInfo DefaultCornerBracingInfo { get; set; } = new BracingInfo { GroupName = "CornerBracing" };

        public BraceGroupSettings DefaultBracingGroupSettings { get; set; } = new BraceGroupSettings();

        public NoggingsConfiguration NoggingsConfiguration { get; set; } = new NoggingsConfiguration();

        public NoggingsConfiguration VerticalNoggingsConfiguration { get; set; } = new NoggingsConfiguration();

        public NoggingsConfiguration VerticalFreeNoggingsConfiguration { get; set; } = new NoggingsConfiguration();

        public NoggingsConfiguration CutOpeningsConfiguration { get; set; } = new NoggingsConfiguration();
    }
}
