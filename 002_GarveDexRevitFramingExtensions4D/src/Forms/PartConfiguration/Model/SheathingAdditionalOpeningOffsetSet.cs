using GarveDex.Revit.FramingExtensions4D.Classes.Utils;

namespace GarveDex.Revit.FramingExtensions4D.Forms.PartConfiguration.Model
{
    /// <summary>
    /// The opening offsets of the inner and the outer sheathing.
    /// </summary>
    public class SheathingAdditionalOpeningOffsetSet
    {
        public SheathingAdditionalOpeningOffset InnerSheathing { get; set; } = new SheathingAdditionalOpeningOffset();

        public SheathingAdditionalOpeningOffset OuterSheathing { get; set; } = new SheathingAdditionalOpeningOffset();

        /// <summary>
        /// As for the paneling openings: windows are offered for walls and roofs, doors only for walls, other openings
        /// always.
        /// </summary>
        public void InitDisplayAttributes()
        {
            foreach (var side in new[] { InnerSheathing, OuterSheathing })
            {
                side.DisplayName = FramingLocalizationUtils.GetString("globalCaptionOpening");
                side.Window.IsVisible = GLOBAL_STATE.IsWallOrRoof();
                side.Door.IsVisible = GLOBAL_STATE.IsWall();
                side.Opening.IsVisible = true;
            }

            InnerSheathing.DisplayImage = "I1";
            OuterSheathing.DisplayImage = "O1";
        }
    }
}
