using Ac.Revit.Framing4D.UI.ViewModels.FrameHostTypes;

namespace GarveDex.Revit.FramingExtensions4D.Forms
{
    public partial class MainWindow
    {
        private FrameHostTypesMegaConfig _frameHostTypesConfig;

        /// <summary>The host types of the window's document with their layers' links (read when first asked for).</summary>
        public FrameHostTypesMegaConfig FrameHostTypesConfig => _frameHostTypesConfig ?? (_frameHostTypesConfig = FrameHostTypesMegaConfig.GetAllLinkInfo(ProjectDocument));
    }
}
