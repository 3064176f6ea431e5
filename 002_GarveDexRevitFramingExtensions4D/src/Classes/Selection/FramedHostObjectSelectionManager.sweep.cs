using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.FramingServices;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Selection
{
    public static partial class FramedHostObjectSelectionManager
    {
        /// <summary>The hosts to frame (selected, else picked) that the filter passes too; all of them without one.</summary>
        public static List<FramingHost> GetSelectedFrameHostToFrameOrPrompt(UIDocument uiDoc, ISelectionFilter filter)
        {
            return PromptToSelectHostObjects(uiDoc).Where(h => filter == null || filter.AllowElement(h)).Select(h => new FramingHost(h)).ToList();
        }
    }
}
