using Autodesk.Revit.DB;

namespace GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.DTOs
{
    /// <summary>
    /// Where a dimension line is offset to from its side: the direction, and whether it is offset on its own rather
    /// than one step beyond the dimensions already at that side.
    /// </summary>
    public class Offset
    {
        public Offset(XYZ direction, bool offsetSeparately = false)
        {
            Direction = direction;
            OffsetSeparately = offsetSeparately;
        }

        public XYZ Direction { get; }

        public bool OffsetSeparately { get; }
    }
}
