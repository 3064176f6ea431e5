/*
 * Selection filter that lets a pick take whole elements of type T or its subclasses, never a face,
 * edge or point reference.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;

namespace GarveDex.Revit.FramingDimensioning.Common.Pickers.Filters
{
    /// <summary>Allows picking elements of type T only.</summary>
    public class TypeSelectionFilter<T> : ISelectionFilter where T : Element
    {
        public bool AllowElement(Element elem) => elem is T;

        public bool AllowReference(Reference reference, XYZ position) => false;
    }
}
