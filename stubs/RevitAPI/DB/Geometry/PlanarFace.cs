// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
namespace Autodesk.Revit.DB
{
    /// <summary>A flat face: Origin + u XVector + v YVector, facing FaceNormal.</summary>
    public partial class PlanarFace : Face
    {
        public XYZ Origin { get; internal set; }
        public XYZ XVector { get; internal set; }
        public XYZ YVector { get; internal set; }
        public XYZ FaceNormal { get; internal set; }

        public override double Area => 0;
    }
}
