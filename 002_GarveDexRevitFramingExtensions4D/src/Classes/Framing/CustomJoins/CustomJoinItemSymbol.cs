using Autodesk.Revit.DB;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Framing.CustomJoins
{
    /// <summary>
    /// The type that a custom join item's beam takes, with the width it takes along the frame.
    /// </summary>
    public class CustomJoinItemSymbol
    {
        public CustomJoinItemSymbol(FamilySymbol symbol, double width)
        {
            Symbol = symbol;
            Width = width;
        }

        public FamilySymbol Symbol { get; }

        public double Width { get; }
    }
}
