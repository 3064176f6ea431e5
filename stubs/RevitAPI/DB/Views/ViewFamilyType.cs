// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
namespace Autodesk.Revit.DB
{
    public partial class ViewFamilyType : ElementType
    {
        /// <summary>Stand-in: settable so the host can give the document its view types.</summary>
        public ViewFamily ViewFamily { get; set; }
    }
}
