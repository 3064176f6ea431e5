using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Autodesk.Revit.DB;
using GarveDex.WorkshopDrawings.Dimensioning.Text;

namespace GarveDex.ElementUtils
{
    public static partial class TextNoteUtils
    {
        private const double PixelsToFeet = 1.0 / 864.0;

        /// <summary>
        /// A text note of the type (or the document's default one) at the position, turned by the rotation about
        /// the view's direction; the alignment is set by the caller through the note's parameter.
        /// </summary>
        public static TextNote NewTextNote(Document doc, View view, XYZ position, TextAlignFlags alignment, string text, TextNoteType textNoteType, double rotation)
        {
            var typeId = textNoteType?.Id ?? doc.GetDefaultElementTypeId(ElementTypeGroup.TextNoteType);
            var note = TextNote.Create(doc, view.Id, position, text, typeId);
            if (rotation != 0)
            {
                ElementTransformUtils.RotateElement(doc, note.Id, Line.CreateUnbound(position, view.ViewDirection), rotation);
            }

            return note;
        }

        public static List<TextNoteType> GetAllTextNoteTypes(this Document doc)
        {
            return new FilteredElementCollector(doc).OfClass(typeof(TextNoteType)).Cast<TextNoteType>().ToList();
        }

        public static Font GetFont(this TextNoteType textNoteType) => TextWidthInRevitUtils.GetFont(textNoteType);

        /// <summary>
        /// The size of the text written in the font, in pixels.
        /// </summary>
        public static SizeF GetTextWidth(this Font font, string text)
        {
            using (var g = Graphics.FromHwnd(System.IntPtr.Zero))
            {
                return g.MeasureString(text, font);
            }
        }

        /// <summary>
        /// Makes the note as wide as its text.
        /// </summary>
        public static void FixWidthToFit(this TextNote textNote)
        {
            textNote.Width = textNote.TextNoteType.GetFont().GetTextWidth(textNote.Text).Width * PixelsToFeet;
        }
    }
}
