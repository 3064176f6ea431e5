// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
using System;

namespace Autodesk.Revit.DB
{
    public partial class TextNote
    {
        /// <summary>A text note of the options' type, drawn in the view at the position.</summary>
        public static TextNote Create(Document document, ElementId viewId, XYZ position, string text, TextNoteOptions options)
        {
            var note = new TextNote { Coord = position, Text = text, HorizontalAlignment = options.HorizontalAlignment, Rotation = options.Rotation, OwnerViewId = viewId };
            note.SetTypeId(options.TypeId);
            return document.Add(note);
        }

        public XYZ Coord { get; set; }
        public HorizontalTextAlignment HorizontalAlignment { get; set; }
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
