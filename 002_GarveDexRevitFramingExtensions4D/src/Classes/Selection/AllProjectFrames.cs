using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Selection
{
    /// <summary>
    /// The frames of the whole project.
    /// </summary>
    public static class AllProjectFrames
    {
        /// <summary>
        /// Every frame element of the document whose host still stands.
        /// </summary>
        public static List<Element> GetAllFrameElements(Document doc)
        {
            var filter = new StudSelectionFilter(true);
            return new FilteredElementCollector(doc).OfClass(typeof(FamilyInstance)).Where(filter.AllowElement).ToList();
        }
    }
}
