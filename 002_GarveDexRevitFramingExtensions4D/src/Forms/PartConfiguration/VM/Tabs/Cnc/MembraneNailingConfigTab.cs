/*
 * Sets up the membrane nailing tab, captioned from a localization key, with the
 * MembraneNailing_Tab pictures from the CNC folder.
 */
using GarveDex.Revit.FramingExtensions4D.Classes.CNC.ExportConfig;
using GarveDex.Revit.FramingExtensions4D.Classes.Utils;

namespace GarveDex.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.Tabs.Cnc
{
    public class MembraneNailingConfigTab : MouseMoveChangeImageTabBase
    {
        public MembraneNailingConfigTab()
        {
            TAG = "MembraneNailingConfigTab";
            DisplayName = FramingLocalizationUtils.GetString("globalCaptionMembraneNailing", "Membrane Nailing");
            BaseImagePath = "pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component\\Forms\\PartConfiguration\\Resources\\Images\\Tabs\\CNC\\";
            BaseImageName = "MembraneNailing_Tab";
            // Must come after the path and name assignments, since it composes
            // MembraneNailing_Tab_2D.png and MembraneNailing_Tab_3D.png from them.
            SetDefaultImages();
        }

        public void RefreshTabImages(AdvancedConfigVM settings)
        {
        }
    }
}
