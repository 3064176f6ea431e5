// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
// Members that 009 (ApplicationData) and the family loaders call; the library paths live for the session.
using System.Collections.Generic;

namespace Autodesk.Revit.ApplicationServices
{
    public partial class ControlledApplication
    {
        private IDictionary<string, string> _libraryPaths = new Dictionary<string, string>();

        public IDictionary<string, string> GetLibraryPaths()
        {
            return new Dictionary<string, string>(_libraryPaths);
        }

        public void SetLibraryPaths(IDictionary<string, string> paths)
        {
            _libraryPaths = new Dictionary<string, string>(paths);
        }
    }
}
