using GarveDex.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.Model
{
    /// <summary>
    /// The plates of one row of a frame (top plates, bottom plates, top cover or bottom pad): the block of framing
    /// elements that makes them.
    /// </summary>
    public class PlateSettings
    {
        public CustomConnectionBase Block { get; set; } = new CustomConnectionBase();

        /// <summary>How the plates of the row lie on a sloped host.</summary>
        public PlateSlopeSettings Settings { get; set; } = new PlateSlopeSettings();

        /// <summary>
        /// Brings the cut settings of plates saved earlier to the present shape. The plates of a row keep no cut
        /// settings of their own (the configuration's tool settings hold CutTopBottomPlates), so there is nothing
        /// to move.
        /// </summary>
        public void MigrateCutBottomPlateSettings()
        {
        }
    }

    /// <summary>
    /// How a row of plates lies on a sloped host: turned with the slope (as a rule) or kept upright.
    /// </summary>
    public class PlateSlopeSettings
    {
        public bool DoNotRotateBySlope { get; set; }
    }
}
