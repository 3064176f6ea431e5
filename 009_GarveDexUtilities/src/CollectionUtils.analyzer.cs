using System.Linq;
using Autodesk.Revit.DB;

namespace GarveDex.Utilities
{
    public static partial class CollectionUtils
    {
        public static XYZ GetXYZMinFromMany(this XYZ[] points) => points.ToList().GetXYZMinFromMany();

        public static XYZ GetXYZMaxFromMany(this XYZ[] points) => points.ToList().GetXYZMaxFromMany();
    }
}
