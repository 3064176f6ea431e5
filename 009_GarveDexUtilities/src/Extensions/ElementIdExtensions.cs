using Autodesk.Revit.DB;

namespace GarveDex.Utilities.Extensions
{
    public static class ElementIdExtensions
    {
        /// <summary>
        /// The id's value, whatever width the Revit version gives it.
        /// </summary>
        public static long IntOrLong(this ElementId id)
        {
            return id.Value;
        }
    }
}
