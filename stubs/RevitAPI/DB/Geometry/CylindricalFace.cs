// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
namespace Autodesk.Revit.DB
{
    /// <summary>A face on a cylinder; only Revit's kernel makes these, so the stand-in only holds them.</summary>
    public partial class CylindricalFace : Face
    {
        public XYZ Origin { get; internal set; }
        public XYZ Axis { get; internal set; }

        public override double Area => 0;
    }
}
