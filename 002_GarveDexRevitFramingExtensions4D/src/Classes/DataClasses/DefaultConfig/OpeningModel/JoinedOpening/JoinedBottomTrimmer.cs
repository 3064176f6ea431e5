using GarveDex.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;

namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.JoinedOpening
{
    /// <summary>
    /// The block of bottom trimmers under two joined openings, and the block that joins the bottom trimmers where a
    /// window stands beside a door (their bottoms at two heights; the block a DoubleWindowDoorPositionTrimmerJoin holds).
    /// </summary>
    public class JoinedBottomTrimmer : CustomConnectionBase
    {
        public CustomConnectionBase DoublePositionBlock { get; set; } = new CustomConnectionBase();
    }
}
