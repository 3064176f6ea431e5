using Autodesk.Revit.DB;

namespace GarveDex.Geometry
{
    public static partial class LineUtils
    {
        /// <summary>
        /// The line made longer on the side where the point lies beyond it, up to the point's place along it; the
        /// line as it is where the point lies alongside it.
        /// </summary>
        public static Line LengthenLineToPoint(this Line line, XYZ point)
        {
            var start = line.GetEndPoint(0);
            var end = line.GetEndPoint(1);
            var along = (point - start).DotProduct(line.Direction);
            if (along > line.Length)
            {
                return NewLineBound(start, start + line.Direction * along);
            }

            return along < 0 ? NewLineBound(start + line.Direction * along, end) : line;
        }
    }
}
