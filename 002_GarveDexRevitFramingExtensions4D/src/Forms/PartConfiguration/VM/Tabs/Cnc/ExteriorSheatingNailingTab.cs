/*
 * Creates a sheathing nailing tab whose caption and group box title are resolved from localization
 * keys and default texts given by the caller, so one class can serve tabs with different names.
 */
using GarveDex.Revit.FramingExtensions4D.Classes.CNC.ExportConfig;
using GarveDex.Revit.FramingExtensions4D.Classes.Utils;

namespace GarveDex.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.Tabs.Cnc
{
    public class ExteriorSheatingNailingTab : MouseMoveChangeImageTabBase
    {
        public ExteriorSheatingNailingTab(string displayNameMlCode, string displayNameDefault,
            string groupBoxNameMlCode, string groupBoxNameDefault)
        {
            TAG = "ExteriorSheatingNailingTab";
            DisplayName = FramingLocalizationUtils.GetString(displayNameMlCode, displayNameDefault);
            GroupBoxDisplayName = FramingLocalizationUtils.GetString(groupBoxNameMlCode, groupBoxNameDefault);
            BaseImagePath = "pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component\\Forms\\PartConfiguration\\Resources\\Images\\Tabs\\CNC\\";
            // Uses the same CNC_Nailing_Tab1 pictures as the other nailing tabs; only the captions
            // and the tag differ.
            BaseImageName = "CNC_Nailing_Tab1";
            SetDefaultImages();
        }

        public void RefreshTabImages(AdvancedConfigVM settings)
        {
        }
    }
}
