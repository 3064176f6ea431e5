using GarveDex.Geometry;

namespace GarveDex.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.SheetingDimensions
{
    /// <summary>
    /// The size of the sheets that a sheathing layer's panels are cut from.
    /// </summary>
    public class SheetDimensions
    {
        public double Width { get; set; }

        public double Length { get; set; }

        /// <summary>
        /// True when a panel of this width and length is cut from one sheet.
        /// </summary>
        public bool AllowsDimensions(double width, double length)
        {
            return width <= Width + PointUtils.DefaultTolerance && length <= Length + PointUtils.DefaultTolerance;
        }
    }
}
