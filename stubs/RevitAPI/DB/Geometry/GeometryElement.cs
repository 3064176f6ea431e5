// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    /// <summary>The geometry of an element: solids, curves, instances and the rest.</summary>
    public partial class GeometryElement : GeometryObject, IEnumerable<GeometryObject>
    {
        internal readonly List<GeometryObject> Objects = new List<GeometryObject>();

        public IEnumerator<GeometryObject> GetEnumerator() => Objects.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
