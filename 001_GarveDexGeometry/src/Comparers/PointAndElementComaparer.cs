/*
 * Orders point-face pairs by the point alone along one direction. The face never takes part, and
 * any exception makes the pair compare as equal.
 */
using Autodesk.Revit.DB;
namespace GarveDex.Geometry.Comparers
{
    public class PointAndElementComaparer : IComparer<Tuple<XYZ, Face>>
    {
        private XYZ_ByDirectionComparer _xyzComparer;

        public PointAndElementComaparer(XYZ direction, Document doc)
        {
            _xyzComparer = new XYZ_ByDirectionComparer(direction);
        }

        public int Compare(Tuple<XYZ, Face> x, Tuple<XYZ, Face> y)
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
