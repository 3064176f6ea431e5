using System.Windows.Controls;

namespace GarveDex.Revit.FramingExtensions4D.Forms.HostLink
{
    /// <summary>
    /// The host link settings (DataContext: FrameHostTypesMegaConfig): the host types, and the layers of the one
    /// chosen with their links.
    /// </summary>
    public partial class HostLinkSettings : UserControl
    {
        public HostLinkSettings()
        {
            InitializeComponent();
        }
    }
}
