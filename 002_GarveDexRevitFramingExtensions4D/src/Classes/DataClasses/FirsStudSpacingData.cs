using GarveDex.Revit.FramingExtensions4D.Frame;

namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses
{
    /// <summary>
    ///     Contains information about first and last stud in the frame
    /// </summary>
    public class FirsStudSpacingData
    {
        /// <summary>
        ///     Distance from last stud connecting to parent host
        /// </summary>
        public double EndDistanceToConnectingWallsExterior;

        /// <summary>
        ///     Distance from first stud connecting to parent host
        /// </summary>
        public double StartDistanceToConnectingWallsExterior;

        /// <summary>
        ///     Get or set half of size of start stud in global direction of frame
        /// </summary>
        public double StartFirstStudHalfWidth;

        /// <summary>
        ///     Get or set half of size of end stud in global direction of frame
        /// </summary>
        public double EndFirstStudHalfWidth;

        /// <summary>
        ///     Gets the distance to connecting walls exterior.
        /// </summary>
        /// <param name="side">The side.</param>
        /// <returns></returns>
        public double GetDistanceToConnectingWallsExterior(FrameSide side)
        {
            // Only Right maps to the end distance. Left and every other FrameSide value fall back
            // to the start distance, so a side that is neither left nor right is treated as the
            // start.
            if (side == FrameSide.Right)
            {
                return EndDistanceToConnectingWallsExterior;
            }

            return StartDistanceToConnectingWallsExterior;
        }
    }
}
