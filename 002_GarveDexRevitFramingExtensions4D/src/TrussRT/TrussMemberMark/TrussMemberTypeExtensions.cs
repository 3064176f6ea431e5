/*
 * Maps a truss member type to its display caption by asking the multilanguage enumeration
 * converter for that enum value's string.
 */
using Autodesk.Revit.DB.Structure;
using GarveDex.Revit.FramingExtensions4D.Forms.MarkupExtensions;

namespace GarveDex.Revit.FramingExtensions4D.TrussRT.TrussMemberMark {
    public static class TrussMemberTypeExtensions {
        public static string GetCaption(this TrussMemberType enu) {
            return MultilangEnumerationConv.GetMultilanguageString(enu);
        }
    }
}
