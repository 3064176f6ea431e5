/*
 * Holds show/hide flags for form fields. The constructor overrides both field initializers: it
 * hides framing layer and configuration, shows the wall type link and the create-wall field, and
 * hides the part type box unless IsRockwoolTool is set. GetForFraming starts from those defaults
 * and unhides framing layer and configuration.
 */
namespace GarveDex.Revit.FramingExtensions4D.ViewModels.SmartWalls {
    public class VisibilityOfFields {
        public bool HidePartTypeCombobox { get; set; } = true;

        private bool _hideCreateWall = true;

        public VisibilityOfFields() {
            HideFramingLayer         = true;
            HideFramingConfiguration = true;
            ShowLinkToWallType       = true;
            HideCreateWall           = false;

            HidePartTypeCombobox = !GLOBAL_STATE.IsRockwoolTool;
        }
        public static VisibilityOfFields GetForFraming() {
            return new VisibilityOfFields() {
                HidePartTypeCombobox     = !GLOBAL_STATE.IsRockwoolTool,

                HideFramingLayer         = false,
                HideFramingConfiguration = false
            };
        }


        public bool HideFramingLayer { get; set; }


        public bool HideFramingConfiguration { get; set; }

        public bool ShowLinkToWallType { get; set; }

        public bool HideCreateWall {
            get => _hideCreateWall;
            set => _hideCreateWall = value;
        }
    }
}
