using Autodesk.Revit.DB;

namespace GarveDex.Revit.FramingExtensions4D.FramingJoins.JoinTypes
{
    /// <summary>
    /// The ends of a wall's core as its joins read them.
    /// </summary>
    public static class CoreConnectionInfo
    {
        /// <summary>
        /// The indexes of the wall's start and end on its location curve (0 and 1).
        /// </summary>
        public static void GetWallStartEndPoints(Wall wall, out int startVertexIndex, out int endVertexIndex)
        {
            startVertexIndex = 0;
            endVertexIndex = 1;
        }
    }
}
