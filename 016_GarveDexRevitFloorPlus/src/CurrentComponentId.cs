/*
 * Holds the identifier that the component lookups in the package and installed package search for.
 */
namespace GarveDex.Revit.FloorPlus
{
    internal class CurrentComponentId
    {
        public static string Id = "2297E6A7-F169-4F68-BCE2-FDA4CC33B25D";
    }
}
