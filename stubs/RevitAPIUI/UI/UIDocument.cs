// Stand-in for the Revit API (RevitAPIUI.dll), written from this project's calls; not Autodesk's code.
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace Autodesk.Revit.UI
{
    /// <summary>A document as the user sees it: its selection and its active view. Every UIDocument of one document answers alike.</summary>
    public class UIDocument
    {
        public UIDocument(Document document)
        {
            Document = document;
            Selection = new Autodesk.Revit.UI.Selection.Selection(document);
        }

        public Document Document { get; }
        public Autodesk.Revit.UI.Selection.Selection Selection { get; }

        public View ActiveView
        {
            get => Document.ActiveView;
            set => Document.ActiveView = value;
        }

        /// <summary>The application the document is open in.</summary>
        public UIApplication Application => new UIApplication(Document.Application) { ActiveUIDocument = this };

        /// <summary>No window to redraw.</summary>
        public void RefreshActiveView() { }

        /// <summary>Revit zooms to them; the stand-in selects them, as Revit highlights them.</summary>
        public void ShowElements(ElementId elementId) => Selection.SetElementIds(new List<ElementId> { elementId });

        public void ShowElements(ICollection<ElementId> elementIds) => Selection.SetElementIds(elementIds);

        /// <summary>Revit opens the view once the command ends; the stand-in makes it active.</summary>
        public void RequestViewChange(View view) { ActiveView = view; }

        public IList<UIView> GetOpenUIViews()
        {
            var views = new List<UIView>();
            if (ActiveView != null)
                views.Add(new UIView(ActiveView.Id));
            return views;
        }
    }

    /// <summary>A view open in a window.</summary>
    public class UIView
    {
        internal UIView(ElementId viewId) { ViewId = viewId; }

        public ElementId ViewId { get; }

        /// <summary>Revit fits the view's content to the window; there is no window.</summary>
        public void ZoomToFit() { }
    }
}
