using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using GarveDex.ElementUtils;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.FramingServices;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Selection
{
    public static partial class FramedHostObjectSelectionManager
    {
        /// <summary>
        /// The hosts of the running tool's kind to frame: those selected, else those the user picks.
        /// </summary>
        public static List<FramingHost> GetSelectedFrameHostToFrameOrPrompt(UIDocument uiDoc)
        {
            return PromptToSelectHostObjects(uiDoc).Select(h => new FramingHost(h)).ToList();
        }

        /// <summary>
        /// The selected hosts of the running tool's kind, else those the user picks (none when the pick is cancelled).
        /// </summary>
        public static List<HostObject> PromptToSelectHostObjects(UIDocument uiDoc)
        {
            var filter = HostsOfToolFilter();
            var hosts = GetHostObjectsFromSelection(uiDoc, filter);
            if (hosts.Any())
            {
                return hosts;
            }

            try
            {
                return uiDoc.Selection.PickObjects(ObjectType.Element, filter).Select(uiDoc.Document.GetElement).OfType<HostObject>().ToList();
            }
            catch (Autodesk.Revit.Exceptions.OperationCanceledException)
            {
                return new List<HostObject>();
            }
        }

        /// <summary>
        /// The one host of the running tool's kind that the user picks; null when the pick is cancelled.
        /// </summary>
        public static HostObject PrompToSelectHostObject(UIDocument uiDoc)
        {
            return SelectionUtils.PromptUserToSelectInModel(uiDoc, ObjectType.Element, HostsOfToolFilter(), string.Empty) as HostObject;
        }

        /// <summary>
        /// The selected hosts that pass the filter.
        /// </summary>
        public static List<HostObject> GetHostObjectsFromSelection(UIDocument uiDoc, ISelectionFilter filter)
        {
            return SelectionUtils.GetElementsFromSelection(uiDoc, null, filter).OfType<HostObject>().ToList();
        }

        private static ISelectionFilter HostsOfToolFilter()
        {
            return new GarveDex.ElementUtils.SelectionFilter.ElementCategoryFilter(new[] { GLOBAL_STATE.GetBuiltinCategoryOfTool() }, false, e => e is HostObject);
        }
    }
}
