// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
namespace Autodesk.Revit.DB
{
    /// <summary>A point found by a projection or an intersection, with its parameters and distance.</summary>
    public partial class IntersectionResult
    {
        public XYZ XYZPoint { get; internal set; }
        public UV UVPoint { get; internal set; }
        public double Parameter { get; internal set; }
        public double Distance { get; internal set; }
    }
}
