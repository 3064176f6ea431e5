using Autodesk.Revit.DB;

namespace GarveDex.ElementUtils
{
    public static partial class CollectorUtils
    {
        public static Element GetElement(Document doc, ElementId id)
        {
            return doc.GetElement(id);
        }
    }
}
