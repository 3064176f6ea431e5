/*
 * Sets up the special layout tab, captioned from a localization key, reusing the
 * Sheathing_LayoutTree_Tab2 pictures of the sheathing layout folder.
 */
using GarveDex.Revit.FramingExtensions4D.Classes.Utils;

namespace GarveDex.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.Tabs.Shared
{
    public class SplitSettingsTabProvider : MouseMoveChangeImageTabBase
    {
        public SplitSettingsTabProvider()
        {
            TAG = "SplitSettingsTab";
            DisplayName = FramingLocalizationUtils.GetString("globalCaptionSpecialLayout", "Special Layout");
            BaseImagePath = "pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component\\Forms\\PartConfiguration\\Resources\\Images\\Tabs\\SheathingLayout\\";
            BaseImageName = "Sheathing_LayoutTree_Tab2";
            // Called after the path and name are set, so the default 2D and 3D URIs point at that
            // picture set.
            SetDefaultImages();
        }

        public void RefreshTabImages(SheathingConfigurationVM settings)
        {
        }
    }
}
