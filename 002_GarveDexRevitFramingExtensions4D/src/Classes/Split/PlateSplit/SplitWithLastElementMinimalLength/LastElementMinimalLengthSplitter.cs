/*
 * Declares an empty class with no members.
 */
namespace GarveDex.Revit.FramingExtensions4D.Classes.Split.PlateSplit.SplitWithLastElementMinimalLength {
    public class LastElementMinimalLengthSplitter {
    }
}
