// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
namespace Autodesk.Revit.DB
{
    /// <summary>The location of a curve-based element (walls, beams). Stand-in: the host makes it with its curve.</summary>
    public partial class LocationCurve : Location
    {
        private Curve _curve;

        public LocationCurve(Curve curve) { _curve = curve; }

        public Curve Curve
        {
            get => _curve;
            set { var old = _curve; _curve = value; Owner?.Changed(() => _curve = old); }
        }
    }
}
