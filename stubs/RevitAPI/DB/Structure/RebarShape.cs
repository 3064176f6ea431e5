// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
namespace Autodesk.Revit.DB.Structure
{
    public partial class RebarShape : ElementType
    {
        /// <summary>Stand-in: settable so the host can say whether the shape is a stirrup or tie.</summary>
        public RebarStyle RebarStyle { get; set; }
    }
}
