// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
namespace Autodesk.Revit.DB
{
    public partial class DividedSurface : Element
    {
        /// <summary>Stand-in: settable so the host can give the surface its host.</summary>
        public Element Host { get; set; }
    }
}
