using Autodesk.Revit.DB;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Framing.CustomJoins
{
    /// <summary>
    /// One beam that a custom connection places: its type and where it lies from the connection's point, along the
    /// frame (X) and across the layer (Y).
    /// </summary>
    public class CustomJoinItemAnalyzed
    {
        public CustomJoinItemSymbol Symbol { get; set; }

        public XYZ TranslationFromZeroXAxis { get; set; } = XYZ.Zero;

        public XYZ TranslationFromXAxisToYAxis { get; set; } = XYZ.Zero;
    }
}
