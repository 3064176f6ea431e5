/*
 * Orders PointAndItem entries by their Point along one direction through XYZ_ByDirectionComparer,
 * without looking at the item. Any exception makes the pair compare as equal.
 */
using Autodesk.Revit.DB;
using GarveDex.Geometry.DataClasses;

namespace GarveDex.Geometry.Comparers
{
    public class PointAndEdgeDirectionComaparer : IComparer<PointAndItem>
    {
        private XYZ_ByDirectionComparer _xyzComparer;

        public PointAndEdgeDirectionComaparer(XYZ direction)
        {
            _xyzComparer = new XYZ_ByDirectionComparer(direction);
        }

        public int Compare(PointAndItem x, PointAndItem y)
        {
            try
            {
                return _xyzComparer.Compare(x.Point, y.Point);
            }
            catch { }
            return 0;
        }
    }
}
