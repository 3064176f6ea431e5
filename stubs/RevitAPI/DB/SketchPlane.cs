// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
namespace Autodesk.Revit.DB
{
    public partial class SketchPlane : Element
    {
        /// <summary>The plane model curves are drawn on.</summary>
        internal Plane Plane { get; private set; }

        public static SketchPlane Create(Document document, Plane plane) => document.New(new SketchPlane { Plane = plane });
    }
}
