// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
namespace Autodesk.Revit.DB.Structure
{
    public partial class RebarInSystem
    {
        /// <summary>Whether the bars show as solids in the 3D view.</summary>
        public bool IsSolidInView(View3D view) => _views.SolidIn.Contains(view);
        public void SetSolidInView(View3D view, bool solid) => _views.SetSolid(view, solid);
    }
}
