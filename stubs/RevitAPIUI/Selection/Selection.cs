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
        class Pick
        {
            internal ElementId[] Ids;
            internal XYZ Point;
        }

        class UIState
        {
            internal List<ElementId> Ids = new List<ElementId>();
            internal readonly Queue<Pick> Picks = new Queue<Pick>();
        }

        // The state lives with the document, so every UIDocument made for it shares it.
        static readonly ConditionalWeakTable<Document, UIState> States = new ConditionalWeakTable<Document, UIState>();
        readonly Document _document;

        internal Selection(Document document) { _document = document; }

        UIState State => States.GetValue(_document, d => new UIState());

        public ICollection<ElementId> GetElementIds() => new List<ElementId>(State.Ids);

        public void SetElementIds(ICollection<ElementId> elementIds) { State.Ids = elementIds.ToList(); }

        /// <summary>Stand-in: one pick the run makes, of these elements (a PickObject takes the first the filter allows).</summary>
        public void AddPick(params ElementId[] elementIds) => AddPick(null, elementIds);

        /// <summary>Stand-in: one pick at this point, of these elements (a face pick takes their face there); with none, a pick of the point alone.</summary>
        public void AddPick(XYZ point, params ElementId[] elementIds) => State.Picks.Enqueue(new Pick { Ids = elementIds, Point = point });

        public Reference PickObject(ObjectType objectType) => PickObject(objectType, null, null);
        public Reference PickObject(ObjectType objectType, string statusPrompt) => PickObject(objectType, null, statusPrompt);
        public Reference PickObject(ObjectType objectType, ISelectionFilter selectionFilter) => PickObject(objectType, selectionFilter, null);

        public Reference PickObject(ObjectType objectType, ISelectionFilter selectionFilter, string statusPrompt)
        {
            // A click on an element the filter refuses does not count: the user clicks again.
            while (true)
            {
                var picked = NextReferences(objectType, selectionFilter);
                if (picked.Count > 0)
                    return picked[0];
            }
        }

        public IList<Reference> PickObjects(ObjectType objectType) => PickObjects(objectType, null, null);
        public IList<Reference> PickObjects(ObjectType objectType, string statusPrompt) => PickObjects(objectType, null, statusPrompt);
        public IList<Reference> PickObjects(ObjectType objectType, ISelectionFilter selectionFilter) => PickObjects(objectType, selectionFilter, null);

        public IList<Reference> PickObjects(ObjectType objectType, ISelectionFilter selectionFilter, string statusPrompt) =>
            NextReferences(objectType, selectionFilter);

        public IList<Element> PickElementsByRectangle() => PickElementsByRectangle(null, null);
        public IList<Element> PickElementsByRectangle(string statusPrompt) => PickElementsByRectangle(null, statusPrompt);
        public IList<Element> PickElementsByRectangle(ISelectionFilter selectionFilter) => PickElementsByRectangle(selectionFilter, null);

        public IList<Element> PickElementsByRectangle(ISelectionFilter selectionFilter, string statusPrompt) =>
            NextReferences(ObjectType.Element, selectionFilter).Select(r => _document.GetElement(r)).ToList();

        public XYZ PickPoint() => PickPoint(null);

        public XYZ PickPoint(string statusPrompt)
        {
            var pick = State.Picks.Count > 0 ? State.Picks.Peek() : null;
            if (pick == null || pick.Point == null || pick.Ids.Length > 0)
                throw new OperationCanceledException("The user cancelled the pick.");
            return State.Picks.Dequeue().Point;
        }

        // The reference of the element's face that holds the point (the nearest one), or null: a click on no face.
        static Reference FaceAt(Element element, XYZ point) => point == null ? null
            : element.get_Geometry(new Options { ComputeReferences = true })?.OfType<Solid>().SelectMany(s => s.Faces.Cast<Face>())
                .Select(f => (Face: f, At: f.Project(point))).Where(f => f.At != null).OrderBy(f => f.At.Distance)
                .Select(f => f.Face.Reference).FirstOrDefault();

        // The next pick's elements that the filter allows; a missing pick, or a point where elements are asked, cancels.
        List<Reference> NextReferences(ObjectType objectType, ISelectionFilter filter)
        {
            var pick = State.Picks.Count > 0 ? State.Picks.Peek() : null;
            if (pick == null || pick.Ids.Length == 0)
                throw new OperationCanceledException("The user cancelled the pick.");
            State.Picks.Dequeue();
            return pick.Ids.Select(id => _document.GetElement(id)).Where(e => e != null)
                .Select(e => objectType == ObjectType.Face ? FaceAt(e, pick.Point) : new Reference(e) { GlobalPoint = pick.Point })
                .Where(r => r != null)
                .Where(r => filter == null || (filter.AllowElement(_document.GetElement(r))
                    && (objectType == ObjectType.Element || filter.AllowReference(r, r.GlobalPoint))))
                .ToList();
        }
    }
}
