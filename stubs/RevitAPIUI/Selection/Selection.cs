// Stand-in for the Revit API (RevitAPIUI.dll), written from this project's calls; not Autodesk's code.
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.Exceptions;

namespace Autodesk.Revit.UI.Selection
{
    public enum ObjectType { Nothing, Element, PointOnElement, Edge, Face, LinkedElement, Subelement }

    public interface ISelectionFilter
    {
        bool AllowElement(Element elem);
        bool AllowReference(Reference reference, XYZ position);
    }

    /// <summary>
    /// The user's selection and picks. The run gives the picks in advance (AddPick); each Pick call takes the next
    /// one, as a user's next click would. With none left, a Pick throws OperationCanceledException, as Esc does.
    /// </summary>
    public class Selection
    {
        internal class UIState
        {
            internal List<ElementId> Ids = new List<ElementId>();
            internal readonly Queue<object> Picks = new Queue<object>();
            internal View ActiveView;
        }

        // The state lives with the document, so every UIDocument made for it shares it.
        static readonly ConditionalWeakTable<Document, UIState> States = new ConditionalWeakTable<Document, UIState>();
        readonly Document _document;

        internal Selection(Document document) { _document = document; }

        internal UIState State => States.GetValue(_document, d => new UIState());

        public ICollection<ElementId> GetElementIds() => new List<ElementId>(State.Ids);

        public void SetElementIds(ICollection<ElementId> elementIds) { State.Ids = elementIds.ToList(); }

        /// <summary>Stand-in: one pick the run makes, of these elements (a PickObject takes the first the filter allows).</summary>
        public void AddPick(params ElementId[] elementIds) => State.Picks.Enqueue(elementIds);

        /// <summary>Stand-in: one pick of a point.</summary>
        public void AddPick(XYZ point) => State.Picks.Enqueue(point);

        public XYZ PickPoint() => PickPoint(null);

        public XYZ PickPoint(string statusPrompt)
        {
            if (State.Picks.Count == 0 || !(State.Picks.Peek() is XYZ))
                throw new OperationCanceledException("The user cancelled the pick.");
            return (XYZ)State.Picks.Dequeue();
        }
    }
}
