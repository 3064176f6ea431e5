using System.Collections.Generic;
using System.Linq;
using GarveDex.Revit.FramingExtensions4D.Forms.PartConfiguration.View;

namespace GarveDex.Revit.FramingExtensions4D.Forms.PartConfiguration.Model
{
    /// <summary>
    /// The opening offsets of one sheathing layer for one kind of opening, by opening width. Offset is the single
    /// offset that files written before the width settings hold.
    /// </summary>
    public class SheathingOpeningLayerSettings : UiGroupCaption
    {
        public double Offset { get; set; }

        public List<OpeningWidthSettings> WidthSettings { get; set; } = new List<OpeningWidthSettings>();

        /// <summary>
        /// The settings whose width range holds the width; null when none does.
        /// </summary>
        public OpeningWidthSettings GetSettingsByWidth(double width) => WidthSettings.FirstOrDefault(x => x.HoldsWidth(width));

        /// <summary>
        /// Shows only the settings that apply to an opening of this width.
        /// </summary>
        public void HideWidthSettings(double width)
        {
            foreach (var widthSettings in WidthSettings)
                widthSettings.IsVisible = widthSettings.HoldsWidth(width);
        }
    }
}
