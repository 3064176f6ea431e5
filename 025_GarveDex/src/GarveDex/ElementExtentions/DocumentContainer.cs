using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace GarveDex.ElementExtentions
{
    /// <summary>
    /// The Revit session a window works on: the application, its active document and view.
    /// </summary>
    public class DocumentContainer
    {
        /// <summary>
        /// The two flags choose the linked documents taken besides the project document; the members here read the
        /// active document alone.
        /// </summary>
        public DocumentContainer(UIApplication uiApp, bool withLinkedDocuments = false, bool withVisibleLinksOnly = false)
        {
            UiApp = uiApp;
        }

        public UIApplication UiApp { get; }

        public UIDocument ActiveUiDocument => UiApp?.ActiveUIDocument;

        public UIDocument UiDoc => ActiveUiDocument;

        public Document Doc => ActiveUiDocument?.Document;

        public Document CurrentProjectDocument => Doc;

        /// <summary>
        /// The documents whose elements a window lists: the project document.
        /// </summary>
        public List<Document> CurrentProjectDocumentInfos => new List<Document> { CurrentProjectDocument };

        public View ActiveView => ActiveUiDocument?.ActiveView;

        public string GetProjectNumber()
        {
            return CurrentProjectDocument?.ProjectInformation?.Number;
        }

        public void RegenerateDocument()
        {
            Doc?.Regenerate();
        }

        public void RegenerateWithRefreshActiveView()
        {
            RegenerateDocument();
            ActiveUiDocument?.RefreshActiveView();
        }
    }
}
