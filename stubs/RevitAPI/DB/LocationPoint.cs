// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
namespace Autodesk.Revit.DB
{
    /// <summary>The location of a point-based element. Stand-in: the host makes it with its point.</summary>
    public partial class LocationPoint : Location
    {
        private XYZ _point;
        private double _rotation;

        public LocationPoint(XYZ point, double rotation = 0.0) { _point = point; _rotation = rotation; }

        public XYZ Point
        {
            get => _point;
            set { var old = _point; _point = value; Owner?.Changed(() => _point = old); }
        }

        public double Rotation => _rotation;
    }
}
