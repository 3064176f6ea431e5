using Autodesk.Revit.DB;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Framing.Bracing.Utils
{
    /// <summary>
    /// The section of a framing type: its width (b) and height (h) type parameters.
    /// </summary>
    public static class FramingBeamUtils
    {
        public static double GetB(FamilySymbol fs) => fs?.LookupParameter("b")?.AsDouble() ?? 0;

        public static double GetH(FamilySymbol fs) => fs?.LookupParameter("h")?.AsDouble() ?? 0;
    }

    public static class BeamOpenClosedFaceUtils
    {
        /// <summary>
        /// The distances from the axis of a framing type turned on its side to its bottom and top faces: half its width each.
        /// </summary>
        public static void GetFaseSideOffset(FamilySymbol fs, out double fromBottom, out double fromTop)
        {
            fromBottom = fromTop = FramingBeamUtils.GetB(fs) / 2;
        }
    }
}
