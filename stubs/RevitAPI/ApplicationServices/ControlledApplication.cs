// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
using System.Collections.Generic;

namespace Autodesk.Revit.ApplicationServices
{
    public enum ProductType { Revit, LT }

    /// <summary>The application as add-ins see it at startup; its journal is that of the Application it wraps.</summary>
    public partial class ControlledApplication
    {
        /// <summary>Stand-in: the host makes it for the application of the run (a new one when none is given).</summary>
        public ControlledApplication(Application application = null) { Application = application ?? new Application(); }

        /// <summary>Stand-in: the application it wraps.</summary>
        public Application Application { get; }

        /// <summary>Stand-in: settable so the host can say which product runs.</summary>
        public ProductType Product { get; set; } = ProductType.Revit;

        public IDictionary<string, string> GetLibraryPaths() => Application.GetLibraryPaths();
        public void SetLibraryPaths(IDictionary<string, string> paths) => Application.SetLibraryPaths(paths);
        public void WriteJournalComment(string comment, bool timeStamp) => Application.WriteJournalComment(comment, timeStamp);
    }
}
