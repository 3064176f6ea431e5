// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
using System.Linq;

namespace Autodesk.Revit.DB
{
    /// <summary>A text note in a view: its text, its position (its location point), its type and width.</summary>
    public class TextNote : Element
    {
        public static TextNote Create(Document document, ElementId viewId, XYZ position, string text, ElementId typeId)
        {
            var note = new TextNote { Text = text ?? "", OwnerViewId = viewId, Location = new LocationPoint(position) };
            note.SetTypeId(typeId);
            return document.New(note);
        }

        public string Text { get; private set; }

        public TextNoteType TextNoteType => Document?.GetElement(GetTypeId()) as TextNoteType;

        /// <summary>The height of its lines on paper: the type's text size (TEXT_SIZE) times the number of lines.</summary>
        public double Height =>
            (TextNoteType?.get_Parameter(BuiltInParameter.TEXT_SIZE)?.AsDouble() ?? 0) * Text.Split('\r', '\n').Count(line => line.Length > 0);

        internal override bool DependsOn(ElementId id) => base.DependsOn(id) || OwnerViewId == id;

        /// <summary>A text note of the options' type, drawn in the view at the position.</summary>
        public static TextNote Create(Document document, ElementId viewId, XYZ position, string text, TextNoteOptions options)
        {
            var note = Create(document, viewId, position, text, options.TypeId);
            note.HorizontalAlignment = options.HorizontalAlignment;
            note.Rotation = options.Rotation;
            return note;
        }

        public HorizontalTextAlignment HorizontalAlignment { get; set; }
        /// <summary>Stand-in: settable; the width of the note on paper.</summary>
        public double Width { get; set; }

        /// <summary>Stand-in: the angle the note was made with.</summary>
        public double Rotation { get; private set; }
    }
}
