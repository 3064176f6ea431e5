/*
 * Holds the component id that CurrentComponent looks up in the loaded package.
 */
namespace GarveDex.Revit.SortAndCope
{
    class CurrentComponentId
    {
        public static string Id = "CG";
    }
}
