/*
 * Selection filter that chains two filters. The element must pass the stud filter and have a
 * direct frame host found from its stored data, and that host must pass the framed-host filter
 * with walls excluded.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Selection.FrameHost
{
    /// <summary>
    /// Lets through a frame element whose host is a framed host of the running tool's kind.
    /// </summary>
    public class FrameHostStudSelectionFilter : ISelectionFilter
    {
        private readonly ISelectionFilter _studFilter = new StudSelectionFilter(true);
        private readonly ISelectionFilter _hostFilter = new FramedHostObjectSelectionFilter(false);

        public bool AllowElement(Element elem)
        {
            // Short-circuit order keeps the host lookup off elements the stud filter rejects, and
            // a null host fails the type pattern.
            return _studFilter.AllowElement(elem) &&
                   ExtractFrameRelatedDataFromElement.GetFramedHostObjectFromStud(elem)?.DirectFrameHost is Element host &&
                   _hostFilter.AllowElement(host);
        }

        public bool AllowReference(Reference reference, XYZ position)
        {
            return true;
        }
    }
}
