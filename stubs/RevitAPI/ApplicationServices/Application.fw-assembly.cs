// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
using Autodesk.Revit.DB;

namespace Autodesk.Revit.ApplicationServices
{
    public partial class Application
    {
        /// <summary>Opening a project file is Revit's work: the stand-in opens none and returns null.</summary>
        public Document OpenDocumentFile(string fileName) => null;
    }
}
