namespace GarveDex.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop
{
    /// <summary>
    /// What a detail connects its host with; AsNone places it on the host alone.
    /// </summary>
    public enum ConnectionType
    {
        AsNone,
        VerticalConnections,
        HorizontalConnections,
        VerticalOwnNestedConnections,
        HorizontalOwnNestedConnections,
        HorizontalRealIntersection,
        IntersectionPointsOnly,
        AroundIntersectionElements,
        TopAndBottomFaces,
        TopWithKnee,
        BottomWithHanger,
        Parallel,
        Square,
        Circle,
        FloorPerimeter,
        CausesVipTrimmingLayoutAlongArrayAlongAnyElement
    }

    public static class ConnectionTypeExtensions
    {
        public static bool IsValidConnection(this ConnectionType connectionType)
        {
            return connectionType != ConnectionType.AsNone;
        }

        /// <summary>
        /// Connections with what lies above or below the host.
        /// </summary>
        public static bool IsTopBottom(this ConnectionType connectionType)
        {
            return connectionType is ConnectionType.TopAndBottomFaces or ConnectionType.TopWithKnee or ConnectionType.BottomWithHanger;
        }

        public static bool IsVertical(this ConnectionType connectionType)
        {
            return connectionType.IsTopBottom() || connectionType is ConnectionType.VerticalConnections or ConnectionType.VerticalOwnNestedConnections;
        }

        public static bool IsHorizontal(this ConnectionType connectionType)
        {
            return connectionType is ConnectionType.HorizontalConnections or ConnectionType.HorizontalOwnNestedConnections or ConnectionType.HorizontalRealIntersection;
        }

        /// <summary>
        /// Connections with what lies left or right of the host.
        /// </summary>
        public static bool IsLeftRigt(this ConnectionType connectionType)
        {
            return connectionType.IsHorizontal();
        }

        /// <summary>
        /// Connections at the host's own intersections with the elements it meets, found on its plane.
        /// </summary>
        public static bool IsVirtualIntersectionType(this ConnectionType connectionType)
        {
            return connectionType is ConnectionType.VerticalConnections or ConnectionType.HorizontalConnections
                or ConnectionType.VerticalOwnNestedConnections or ConnectionType.HorizontalOwnNestedConnections;
        }

        /// <summary>
        /// Connections placed at the intersection points alone, with no row of details around them.
        /// </summary>
        public static bool IsConnectedByIntersectionPointBased(this ConnectionType connectionType)
        {
            return connectionType is ConnectionType.VerticalOwnNestedConnections or ConnectionType.HorizontalOwnNestedConnections;
        }

        /// <summary>
        /// Connections that each layout point looks for on its own, not by intersecting the host.
        /// </summary>
        public static bool IsNonIntersectionConnectionType(this ConnectionType connectionType)
        {
            return connectionType.IsTopBottom();
        }
    }
}
