using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;

namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel.LinkWithCusomJoinConfiguration
{
    /// <summary>
    /// Links a size range's opening configuration with the framing configuration that <see cref="ConfData"/> names.
    /// The range keeps the link itself (IsLinkWithConfiguration, saved with the ranges); the opening configurations here
    /// keep their custom connections as plain values that need no link back (as CustomConnectionLinkToConfiguration
    /// says), so a change of the link has nothing more to relink.
    /// </summary>
    public class CommonLinkWithConfigurationForOpening
    {
        public FrameConfigurationData ConfData { get; }

        public CommonLinkWithConfigurationForOpening(FrameConfigurationData confData)
        {
            ConfData = confData;
        }

        public void LinkWithConfigurationChanged(bool isLinkWithConfiguration, CobnfigurationFromToItem item)
        {
        }
    }
}
