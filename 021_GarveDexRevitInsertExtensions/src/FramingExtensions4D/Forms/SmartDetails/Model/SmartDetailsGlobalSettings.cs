using Autodesk.Revit.DB;

namespace GarveDex.Revit.FramingExtensions4D.Forms.SmartDetails.Model
{
    /// <summary>
    /// The tool the smart details run in: details on structure, or hangers on MEP systems.
    /// </summary>
    public enum SmartDetailsToolType
    {
        SmartDetails,
        MepHangers
    }

    public static class SmartDetailsToolTypeExtensions
    {
        public static bool IsSmartDetails(this SmartDetailsToolType toolType) => toolType == SmartDetailsToolType.SmartDetails;

        public static bool IsMepHanges(this SmartDetailsToolType toolType) => toolType == SmartDetailsToolType.MepHangers;
    }

    /// <summary>
    /// Settings that all smart details rules share.
    /// </summary>
    public static class SmartDetailsGlobalSettings
    {
        public static SmartDetailsToolType SmartDetailsToolType { get; set; }

        /// <summary>
        /// Whether a connection is checked by searching the connected element's faces from the detail's point.
        /// </summary>
        public static bool EnableConnectToCheckingWithIntersectingFaces { get; set; } = true;

        /// <summary>
        /// A point-based element (one with a location point) has no faces along a line to search: its connection
        /// is taken as it stands, as a line-based element's would be.
        /// </summary>
        public static bool IsAllowedPointBasedElemenInConnectionIntersectionSearchIsLikeLineBase(Element element)
        {
            return element?.Location is LocationPoint;
        }
    }
}
