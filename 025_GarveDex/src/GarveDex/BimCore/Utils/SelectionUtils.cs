using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.UI;
using GarveDex.BimCore.Models.BimElement;

namespace GarveDex.BimCore.Utils
{
    public static partial class SelectionUtils
    {
        /// <summary>
        /// The selected elements that are model elements: no types, and of a category.
        /// </summary>
        public static IEnumerable<IBimElement> GetValidSelectedElements(UIDocument uiDoc)
        {
            return uiDoc.Selection.GetElementIds().Select(id => uiDoc.Document.GetElement(id))
                .Where(e => e != null && e.Category != null && !(e is Autodesk.Revit.DB.ElementType))
                .Select(e => (IBimElement)new BimElement(e)).ToList();
        }
    }
}
