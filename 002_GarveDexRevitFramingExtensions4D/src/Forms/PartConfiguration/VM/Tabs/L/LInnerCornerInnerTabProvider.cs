/*
 * Sets up the L connection tab for the inner corner with inner sheathing, shown with the
 * LConnectionTree_Tab2 pictures from its own L subfolder.
 */
namespace GarveDex.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.Tabs.L
{
    public class LInnerCornerInnerTabProvider : MouseMoveChangeImageTabBase
    {
        public bool IsModification { get; set; }

        public LInnerCornerInnerTabProvider()
        {
            TAG = "PartConnectionSettingsWithSecondaryTab";
            DisplayName = Ac.Mui.Localization.GetString("globalCaptionInnerInnerSheating");
            BaseImagePath =
                "pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component\\Forms\\PartConfiguration\\Resources\\Images\\Tabs\\L\\Inner-Corner-Inner-Sheating\\";
            BaseImageName = "LConnectionTree_Tab2";
            // Composes the default 2D and 3D picture URIs. GetBaseImagePath may swap the folder
            // for a floor or steel one.
            SetDefaultImages();
        }

        public void RefreshTabImages(SheathingConfigurationVM settings)
        {
        }
    }
}
