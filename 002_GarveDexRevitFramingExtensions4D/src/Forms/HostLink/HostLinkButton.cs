using GarveDex.Wpf.Styles.CustomTemplates.Checkbox;
using Localization = Ac.Mui.Localization;

namespace GarveDex.Revit.FramingExtensions4D.Forms.HostLink
{
    /// <summary>
    /// The button that shows and hides the host link settings beside a configuration window: pressed, it is expanded.
    /// </summary>
    public class HostLinkButton : ExpanderButtonCheckBox
    {
        public HostLinkButton()
        {
            Content = Localization.GetString("cWallLink");
        }
    }
}
