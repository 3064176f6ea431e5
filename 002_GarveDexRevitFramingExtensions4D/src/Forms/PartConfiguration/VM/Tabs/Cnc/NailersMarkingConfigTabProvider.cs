/*
 * Sets up the nailers marking tab, captioned from a localization key, using the NailersMarking_Tab
 * pictures in the CNC folder.
 */
using GarveDex.Revit.FramingExtensions4D.Classes.CNC.ExportConfig;
using GarveDex.Revit.FramingExtensions4D.Classes.Utils;

namespace GarveDex.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.Tabs.Cnc
{
    public class NailersMarkingConfigTabProvider : MouseMoveChangeImageTabBase
    {
        public NailersMarkingConfigTabProvider()
        {
            TAG = "NailersMarkingConfigTab";
            DisplayName = FramingLocalizationUtils.GetString("globalCaptionNailersMarking", "Position Marking");
            BaseImagePath = "pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component\\Forms\\PartConfiguration\\Resources\\Images\\Tabs\\CNC\\";
            BaseImageName = "NailersMarking_Tab";
            // Builds the default NailersMarking_Tab_2D.png and _3D.png URIs; hovering a group
            // later swaps in that group's named variants.
            SetDefaultImages();
        }

        public void RefreshTabImages(AdvancedConfigVM settings)
        {
        }
    }
}
