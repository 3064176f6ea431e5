using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;
using GarveDex.ElementUtils.PartUtilities;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Selection.Filters
{
    /// <summary>
    /// Allows a part that frames are stored on.
    /// </summary>
    public class FramedPartSelectionFilter : ISelectionFilter
    {
        private readonly bool _validateHost;

        /// <param name="validateHost">Only a part whose host still stands in the document is valid.</param>
        public FramedPartSelectionFilter(bool validateHost = false)
        {
            _validateHost = validateHost;
        }

        public bool AllowElement(Element elem)
        {
            return elem is Part part && TotalFrameUtils.GetFramesMap(part).Count > 0 &&
                   (!_validateHost || PartUtilities.GetPartsHost(part) is HostObject);
        }

        public bool AllowReference(Reference reference, XYZ position)
        {
            return true;
        }
    }
}
