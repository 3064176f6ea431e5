using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Selection
{
    /// <summary>
    /// Allows a frame element (stud, plate, nogging, ...): a family instance that stores the host it frames.
    /// </summary>
    public class StudSelectionFilter : ISelectionFilter
    {
        private readonly bool _validateHost;

        /// <param name="validateHost">Only an element whose host still stands in the document is valid.</param>
        public StudSelectionFilter(bool validateHost)
        {
            _validateHost = validateHost;
        }

        public bool AllowElement(Element elem)
        {
            var studInfo = elem is FamilyInstance ? StudInfo.GetStudInfoFromElement(elem) : null;
            if (string.IsNullOrEmpty(studInfo?.HostUid))
                return false;
            return !_validateHost || elem.Document.GetElement(studInfo.HostUid) is HostObject;
        }

        public bool AllowReference(Reference reference, XYZ position)
        {
            return true;
        }
    }
}
