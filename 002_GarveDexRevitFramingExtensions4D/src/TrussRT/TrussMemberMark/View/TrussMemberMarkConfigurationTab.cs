/*
 * A settings tab for truss member marks, tagged with a fixed identifier and captioned with the
 * display name passed in.
 */
using GarveDex.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.Tabs;

namespace GarveDex.Revit.FramingExtensions4D.TrussRT.TrussMemberMark.View {
    public class TrussMemberMarkConfigurationTab : MouseMoveChangeImageTabBase {
        public TrussMemberMarkConfigurationTab(string displayName) {
            TAG         = "TrussMemberMarkConfigurationTab";
            DisplayName = displayName;
        }
    }
}
