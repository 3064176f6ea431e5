/*
 * Declares an empty class whose only member is a parameterless constructor.
 */
namespace GarveDex.Revit.FramingExtensions4D.SortMark
{
    class tst
    {
        public tst() { }
    }
}
