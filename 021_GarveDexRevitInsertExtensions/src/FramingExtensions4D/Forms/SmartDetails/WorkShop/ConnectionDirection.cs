/*
 * Sorts ConnectionDirection values into end connections, connections along the host's length, and
 * the top/bottom subset of the latter.
 */
namespace GarveDex.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop
{
    public static class ConnectionDirectionExtensions
    {
        /// <summary>
        /// Connections at the host's ends.
        /// </summary>
        public static bool IsEndConnection(this ConnectionDirection direction)
        {
            // Any value not listed here returns false.
            return direction is ConnectionDirection.End or ConnectionDirection.EndConnection or ConnectionDirection.CenterOfAnyEndConnection
                or ConnectionDirection.FreeEndPoint or ConnectionDirection.LConnection or ConnectionDirection.TConnection or ConnectionDirection.TButtConnection;
        }

        /// <summary>
        /// Connections with elements beside, above or below the host along its length.
        /// </summary>
        public static bool IsConnection(this ConnectionDirection direction)
        {
            // Left, Right and LeftAndRight count as connections here but not as top/bottom.
            return direction is ConnectionDirection.Top or ConnectionDirection.Bottom or ConnectionDirection.TopAndBottom
                or ConnectionDirection.Left or ConnectionDirection.Right or ConnectionDirection.LeftAndRight;
        }

        /// <summary>
        /// Top, Bottom and TopAndBottom only; any direction true here is also true for IsConnection
        /// and false for IsEndConnection.
        /// </summary>
        public static bool IsTopBottomFull(this ConnectionDirection direction)
        {
            return direction is ConnectionDirection.Top or ConnectionDirection.Bottom or ConnectionDirection.TopAndBottom;
        }
    }
}
