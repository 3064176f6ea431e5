// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
namespace Autodesk.Revit.DB
{
    public partial class Element
    {
        /// <summary>Stand-in: Revit's kernel builds an element's geometry from its family; the stand-in's elements have none.</summary>
        public GeometryElement get_Geometry(Options options) => new GeometryElement();
    }
}
