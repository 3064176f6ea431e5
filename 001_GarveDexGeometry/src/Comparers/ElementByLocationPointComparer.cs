/*
 * Orders elements by their location points along one direction. Exceptions make the pair compare
 * as equal.
 */
using Autodesk.Revit.DB;
namespace GarveDex.Geometry.Comparers
{

    public class ElementByLocationPointComparer : IComparer<Element>
    {
        private XYZ_ByDirectionComparer _xyzComparer;

        public ElementByLocationPointComparer(XYZ direction)
        {
            _xyzComparer = new XYZ_ByDirectionComparer(direction);
        }

        public int Compare(Element x, Element y)
        {
            try
            {
                var locationX = LocationUtils.GetLocationPoint(x);
                var locationY = LocationUtils.GetLocationPoint(y);
                // Elements without a location point sort first. With x missing and y present,
                // 0.CompareTo(1) gives -1; when both are missing the result is 0.
                if (locationX == null || locationY == null)
                    return (locationX == null ? 0 : 1).CompareTo(locationY == null ? 0 : 1);
                return _xyzComparer.Compare(locationX.Point, locationY.Point);
            }
            catch { }
            return 0;
        }
    }
}
