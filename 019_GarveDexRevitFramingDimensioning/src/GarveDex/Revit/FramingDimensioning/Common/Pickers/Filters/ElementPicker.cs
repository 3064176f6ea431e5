using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;

namespace GarveDex.Revit.FramingDimensioning.Common.Pickers.Filters
{
    /// <summary>
    /// Lets the user pick one element of the active document that the filter allows.
    /// </summary>
    public class ElementPicker
    {
        private readonly UIDocument _uiDoc;
        private readonly ISelectionFilter _filter;

        public ElementPicker(UIDocument uiDoc, ISelectionFilter filter)
        {
            _uiDoc = uiDoc;
            _filter = filter;
        }

        /// <summary>The picked element, or null where the user cancels.</summary>
        public Element PickElement()
        {
            try
            {
                return _uiDoc.Document.GetElement(_uiDoc.Selection.PickObject(ObjectType.Element, _filter));
            }
            catch (Autodesk.Revit.Exceptions.OperationCanceledException)
            {
                return null;
            }
        }
    }
}
