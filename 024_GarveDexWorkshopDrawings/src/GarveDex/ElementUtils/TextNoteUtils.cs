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
        /// A text note of the type (or the document's default one) at the position, aligned and rotated as given.
        /// </summary>
        public static TextNote NewTextNote(Document doc, View view, XYZ position, TextAlignFlags alignment, string text, TextNoteType textNoteType, double rotation)
        {
            var typeId = textNoteType?.Id ?? doc.GetDefaultElementTypeId(ElementTypeGroup.TextNoteType);
            var options = new TextNoteOptions(typeId)
            {
                HorizontalAlignment = alignment == TextAlignFlags.TEF_ALIGN_RIGHT ? HorizontalTextAlignment.Right
                    : alignment == TextAlignFlags.TEF_ALIGN_CENTER ? HorizontalTextAlignment.Center : HorizontalTextAlignment.Left,
                Rotation = rotation
            };
            return TextNote.Create(doc, view.Id, position, text, options);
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
