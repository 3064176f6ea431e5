using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace GarveDex.ElementUtils
{
    public static partial class CollectorUtils
    {
        /// <summary>The materials of the element's geometry.</summary>
        public static List<Material> GetMaterials(Element element) =>
            element.GetMaterialIds(false).Select(element.Document.GetElement).OfType<Material>().ToList();

    }
}
