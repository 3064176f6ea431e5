using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;

namespace GarveDex.ElementUtils.SelectionFilter
{
    /// <summary>
    /// Allows any model element (one of a category).
    /// </summary>
    public class ElementFilter : ISelectionFilter
    {
        public bool AllowElement(Element elem) => elem?.Category != null;

        public bool AllowReference(Reference reference, XYZ position) => true;
    }
}
