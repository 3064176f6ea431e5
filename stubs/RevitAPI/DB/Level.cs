// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
namespace Autodesk.Revit.DB
{
    public partial class Level : DatumPlane
    {
        /// <summary>Stand-in: settable so the host can give the level its elevation (feet).</summary>
        public double Elevation { get; set; }
    }
}
