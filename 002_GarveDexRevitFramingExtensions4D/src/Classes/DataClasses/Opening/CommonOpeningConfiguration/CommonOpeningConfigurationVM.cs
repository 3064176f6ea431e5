using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Openings;
using GarveDex.Revit.FramingExtensions4D.Classes.Utils;
using GarveDex.Revit.FramingExtensions4D.Forms;

namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Opening.CommonOpeningConfiguration
{
    /// <summary>
    /// The tab of the opening configuration that all openings of the framing configuration share, first under the
    /// opening framing node; offered only where <see cref="CommonOpeningConfigurationManager"/> enables it.
    /// </summary>
    public class CommonOpeningConfigurationVM : RuleParameterProviderBase
    {
        public CommonOpeningConfigurationVM(MultiConfigController controller, FrameConfigurationInfo configuration)
        {
        }

        public void Create()
        {
            GroupName = "CommonOpeningConfiguration";
            DisplayName = FramingLocalizationUtils.GetString("globalCaptionCommonOpeningConfiguration");
        }
    }
}
