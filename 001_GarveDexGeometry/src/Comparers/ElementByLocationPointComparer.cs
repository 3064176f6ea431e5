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
                return _xyzComparer.Compare(LocationUtils.GetLocationPoint(x).Point, LocationUtils.GetLocationPoint(y).Point);
            }
            catch { }
            return 0;
        }
    }
}
