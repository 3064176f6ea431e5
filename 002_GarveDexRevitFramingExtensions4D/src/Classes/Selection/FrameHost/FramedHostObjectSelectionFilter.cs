using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Selection.FrameHost
{
    /// <summary>
    /// Lets through the framed hosts of the running tool's kind (floors, roofs or walls), and framed walls too where
    /// <c>includeWalls</c>.
    /// </summary>
    public class FramedHostObjectSelectionFilter : ISelectionFilter
    {
        private readonly bool _includeWalls;

        public FramedHostObjectSelectionFilter(bool includeWalls)
        {
            _includeWalls = includeWalls;
        }

        public bool AllowElement(Element elem)
        {
            return elem is HostObject && elem.Category != null
                   && (elem.Category.BuiltInCategory == GLOBAL_STATE.GetBuiltinCategoryOfTool() || _includeWalls && elem is Wall)
                   && TotalFrameUtils.GetLayerFramesInfo(TotalFrameUtils.GetFramesMap(elem)).Layers.Any();
        }

        public bool AllowReference(Reference reference, XYZ position)
        {
            return false;
        }
    }
}
