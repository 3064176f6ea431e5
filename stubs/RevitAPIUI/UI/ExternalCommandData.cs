// Stand-in for the Revit API (RevitAPIUI.dll), written from this project's calls; not Autodesk's code.
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace Autodesk.Revit.UI
{
    /// <summary>What the host hands a command: the application, the journal data and the active view.</summary>
    public class ExternalCommandData
    {
        public ExternalCommandData(UIApplication application)
        {
            Application = application;
            View = application.ActiveUIDocument?.ActiveView;
        }

        public UIApplication Application { get; set; }
        public IDictionary<string, string> JournalData { get; set; } = new Dictionary<string, string>();
        public View View { get; set; }
    }
}
