/*
 * Lets a pick accept family instances and nothing else; a null element fails the type test and is
 * refused, as is every reference.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;

namespace GarveDex.ElementUtils.SelectionFilter
{
    /// <summary>
    /// Allows family instances.
    /// </summary>
    public class FamilyInstanceFilter : ISelectionFilter
    {
        public bool AllowElement(Element elem)
        {
            return elem is FamilyInstance;
        }

        public bool AllowReference(Reference reference, XYZ position)
        {
            return false;
        }
    }
}
