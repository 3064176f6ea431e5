// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    /// <summary>An element of the category given whose geometry is the shape set on it.</summary>
    public partial class DirectShape : Element
    {
        public static DirectShape CreateElement(Document document, ElementId categoryId) =>
            document.New(new DirectShape { Category = Category.GetCategory(document, categoryId) });

        public void SetShape(IList<GeometryObject> shape)
        {
            var old = new List<GeometryObject>(Geometry);
            Geometry.Clear();
            foreach (var g in shape) Geometry.Add(g);
            Changed(() => { Geometry.Clear(); foreach (var g in old) Geometry.Add(g); });
        }
    }
}
