using GarveDex.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;

namespace GarveDex.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules
{
    /// <summary>
    /// Which faces of its host a rule places details on, and whether as points or along lines.
    /// </summary>
    public enum DetailPlacementType
    {
        SidePoint,
        HeightPoint,
        EndPoint,
        HorizontalSideLine,
        VerticalSideLine,
        HeightLine,
        EndLine
    }

    /// <summary>
    /// A smart details rule: what detail goes where on a host. The layout (X axis) spaces details along the
    /// layout line, the array (Y axis) repeats that row along the array line, the connection settings tie the
    /// details to the elements the host meets.
    /// </summary>
    public class SDRule
    {
        public DetailPlacementType PlacementType { get; set; }

        public XAxisSettings XAxis { get; set; } = new XAxisSettings();

        public YAxisSettings YAxis { get; set; } = new YAxisSettings();

        public ConnTypeSettings ConnTypeSettings { get; set; } = new ConnTypeSettings();

        public DetailSettings DetailSettings { get; set; } = new DetailSettings();

        /// <summary>
        /// The rule splits the host (a pipe or duct) and puts its fittings in the splits.
        /// </summary>
        public bool IsSplitRule { get; set; }

        public bool IsPointBased() => IsSidePointRule() || IsHeightPointRule() || IsEndPointRule();

        public bool IsLineBasedRule() => IsHorizontalSideLineRule() || IsVerticalSideLineRule() || IsHeightLineRule() || IsEndLineRule();

        public bool IsSidePointRule() => PlacementType == DetailPlacementType.SidePoint;

        public bool IsHeightPointRule() => PlacementType == DetailPlacementType.HeightPoint;

        public bool IsEndPointRule() => PlacementType == DetailPlacementType.EndPoint;

        public bool IsHorizontalSideLineRule() => PlacementType == DetailPlacementType.HorizontalSideLine;

        public bool IsVerticalSideLineRule() => PlacementType == DetailPlacementType.VerticalSideLine;

        public bool IsHeightLineRule() => PlacementType == DetailPlacementType.HeightLine;

        public bool IsEndLineRule() => PlacementType == DetailPlacementType.EndLine;

        public bool IsSideRule() => IsSidePointRule() || IsHorizontalSideLineRule() || IsVerticalSideLineRule();

        public bool IsHeightRule() => IsHeightPointRule() || IsHeightLineRule();

        public bool IsEndRule() => IsEndPointRule() || IsEndLineRule();

        /// <summary>
        /// The rows are arrayed at the host's real intersections with the elements it meets.
        /// </summary>
        public bool IsRealIntersection() => YAxis.YLayoutDirection == LayoutDirection.RealIntersection;
    }
}
