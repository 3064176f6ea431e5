// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
namespace Autodesk.Revit.DB
{
    public abstract partial class Face
    {
        /// <summary>Stand-in: settable so the host or a test can give the face its material.</summary>
        public ElementId MaterialElementId { get; set; } = ElementId.InvalidElementId;
    }
}
