using GarveDex.Revit.FramingExtensions4D.Forms.PartConfiguration.View;

namespace GarveDex.Revit.FramingExtensions4D.Forms.PartConfiguration.Model
{
    /// <summary>
    /// The offsets of a sheathing layer around openings whose width lies from MinimalWidth up to (not including)
    /// MaximalWidth; a MaximalWidth of zero or less has no upper bound.
    /// </summary>
    public class OpeningWidthSettings : UiGroupCaption
    {
        public double MinimalWidth { get; set; }

        public double MaximalWidth { get; set; }

        public double TopOffset { get; set; }

        public double BottomOffset { get; set; }

        public double LeftOffset { get; set; }

        public double RightOffset { get; set; }

        public bool HorizontalSplitOnOpeningSide { get; set; }

        public SplitVerticalyNearOpeningType VerticalSplitType { get; set; }

        public bool HasLeftRightOffset() => LeftOffset != 0 || RightOffset != 0;

        public bool HoldsWidth(double width) => width >= MinimalWidth && (MaximalWidth <= 0 || width < MaximalWidth);
    }
}
