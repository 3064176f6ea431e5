// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
namespace Autodesk.Revit.DB
{
    /// <summary>A model or detail line: its curve is its location curve.</summary>
    public partial class CurveElement : Element
    {
        public Curve GeometryCurve => (Location as LocationCurve)?.Curve;
    }
}
