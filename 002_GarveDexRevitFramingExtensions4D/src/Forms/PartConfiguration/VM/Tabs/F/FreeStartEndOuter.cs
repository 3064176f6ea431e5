/*
 * Sets up the start and end connection tab for outer sheathing, with the EndConnectionTree_Tab2
 * pictures from the Start-End-Connection-Outer folder.
 */
namespace GarveDex.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.Tabs.F
{
    public class FreeStartEndOuter : MouseMoveChangeImageTabBase
    {
        public FreeStartEndOuter()
        {
            TAG = "PartEndConnectionSettingsTab";
            DisplayName = Ac.Mui.Localization.GetString("globalCaptionStartEndConnectionOuterSheathing");
            BaseImagePath = "pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component\\Forms\\PartConfiguration\\Resources\\Images\\Tabs\\EndConnection\\Start-End-Connection-Outer\\";
            BaseImageName = "EndConnectionTree_Tab2";
            // Has to follow the path and name assignments, because the picture URIs are built from
            // them.
            SetDefaultImages();
        }

        public void RefreshTabImages(SheathingConfigurationVM settings)
        {
        }
    }
}
