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

        /// <summary>
        /// The linked documents whose elements a window reads besides the project document: none, as above.
        /// </summary>
        public List<Document> LinkedDocuments { get; } = new List<Document>();

        private Transaction _transaction;

        /// <summary>
        /// Starts a transaction of the name in the active document.
        /// </summary>
        public void StartTransaction(string name)
        {
            _transaction = new Transaction(Doc, name);
            _transaction.Start();
        }

        /// <summary>
        /// Commits the transaction started, or rolls it back.
        /// </summary>
        public void CommitTransaction(bool rollBack = false)
        {
            if (rollBack)
            {
                _transaction?.RollBack();
            }
            else
            {
                _transaction?.Commit();
            }
            _transaction = null;
        }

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
