// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
namespace Autodesk.Revit.DB
{
    public partial class TextNote
    {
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

    public partial class TextNoteOptions
    {
        public TextNoteOptions(ElementId typeId) { TypeId = typeId; }

        public ElementId TypeId { get; set; }
        public HorizontalTextAlignment HorizontalAlignment { get; set; }
        public double Rotation { get; set; }
    }

    public enum HorizontalTextAlignment { Left, Center, Right }
}
