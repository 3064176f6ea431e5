// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
namespace Autodesk.Revit.DB
{
    /// <summary>A point as a geometry object.</summary>
    public partial class Point : GeometryObject
    {
        private Point(XYZ coord) => Coord = coord;

        internal XYZ Coord { get; }

        public static Point Create(XYZ coord) => new Point(coord);
    }
}
