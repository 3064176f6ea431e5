/*
 * Sets up the inner sheathing layout tab. It shares its TAG with the outer one and uses the
 * Sheathing_LayoutTree_Tab1 pictures.
 */
using GarveDex.Revit.FramingExtensions4D.Classes.Utils;

namespace GarveDex.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.Tabs.Layout
{
    public class SheatingLayoutInnerTabProvider : MouseMoveChangeImageTabBase
    {
        public SheatingLayoutInnerTabProvider()
        {
            TAG = "SheathingLayoutTab";
            DisplayName = FramingLocalizationUtils.GetString("globalCaptionInnerSheating", "");
            BaseImagePath = "pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component\\Forms\\PartConfiguration\\Resources\\Images\\Tabs\\SheathingLayout\\";
            BaseImageName = "Sheathing_LayoutTree_Tab1";
            // Builds the default picture URIs from the values set above.
            SetDefaultImages();
        }

        public void RefreshTabImages(SheathingConfigurationVM settings)
        {
        }
    }
}
