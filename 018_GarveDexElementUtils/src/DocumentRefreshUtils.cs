/*
 * Regenerates a document's model and redraws its active view. The combined method regenerates
 * first, so the refresh shows the updated model; it reaches the view by wrapping the document in a
 * new UIDocument.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace GarveDex.ElementUtils
{
    public static partial class DocumentRefreshUtils
    {
        public static void RegenerateDocument(this Document doc)
        {
            doc.Regenerate();
        }

        public static void RefreshActiveView(UIDocument uiDoc)
        {
            uiDoc.RefreshActiveView();
        }

        public static void RegenerateWithRefreshActiveView(Document doc)
        {
            doc.Regenerate();
            RefreshActiveView(new UIDocument(doc));
        }
    }
}
