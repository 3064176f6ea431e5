using Autodesk.Revit.DB;

namespace GarveDex.ElementUtils
{
    public static partial class CollectorUtils
    {
        /// <summary>The element of the unique id that a setting stored; null where it was deleted.</summary>
        public static Element GetElement(Document doc, string uniqueId)
        {
            return doc.GetElement(uniqueId);
        }
    }
}
