/*
 * Orders tuples of a point and any value by the point alone along one direction. The second item
 * is not read, and exceptions give 0.
 */
using Autodesk.Revit.DB;
namespace GarveDex.Geometry.Comparers
{
    public class PointAndTComparer<T> : IComparer<Tuple<XYZ, T>>
    {
        private XYZ_ByDirectionComparer _xyzComparer;

        public PointAndTComparer(XYZ direction)
        {
            _xyzComparer = new XYZ_ByDirectionComparer(direction);
        }

        public int Compare(Tuple<XYZ, T> x, Tuple<XYZ, T> y)
        {
            try
            {
                return _xyzComparer.Compare(x.Item1, y.Item1);
            }
            catch { }
            return 0;
        }
    }
}
