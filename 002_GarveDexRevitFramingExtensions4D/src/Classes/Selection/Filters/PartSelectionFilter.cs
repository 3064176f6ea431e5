/*
 * Selection filter that passes any element that is a Part, and every reference, without further
 * checks.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Selection.Filters
{
    /// <summary>
    /// Allows a part.
    /// </summary>
    public class PartSelectionFilter : ISelectionFilter
    {
        public bool AllowElement(Element elem) => elem is Part;

        public bool AllowReference(Reference reference, XYZ position) => true;
    }
}
