using Autodesk.Revit.DB;

namespace GarveDex.Geometry
{
    public static partial class LineUtils
    {
        /// <summary>
        /// The line made longer by <paramref name="length"/> at both ends.
        /// </summary>
        public static Line LengthenLine(this Line line, double length)
        {
            return LengthenLine(line, length, length);
        }

        /// <summary>
        /// The line made longer by <paramref name="startLength"/> before its start and by
        /// <paramref name="endLength"/> past its end; a negative length makes it shorter there.
        /// </summary>
        public static Line LengthenLine(this Line line, double startLength, double endLength)
        {
            return NewLineBound(line.GetEndPoint(0) - line.Direction * startLength,
                line.GetEndPoint(1) + line.Direction * endLength);
        }
    }
}
