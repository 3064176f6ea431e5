using System.Linq;
using Autodesk.Revit.DB;

namespace GarveDex.ElementUtils
{
    public static partial class CollectorUtils
    {
        /// <summary>
        /// A 3D view of the document; templates left out when asked.
        /// </summary>
        public static View GetView3D(Document doc, bool withoutTemplates)
        {
            return new FilteredElementCollector(doc).OfClass(typeof(View3D)).Cast<View3D>().FirstOrDefault(v => !withoutTemplates || !v.IsTemplate);
        }
    }
}
