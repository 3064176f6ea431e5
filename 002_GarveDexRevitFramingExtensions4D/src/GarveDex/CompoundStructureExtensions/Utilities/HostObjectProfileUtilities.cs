using Autodesk.Revit.DB;
using GarveDex.CompoundStructureExtensions.Classes;

namespace GarveDex.CompoundStructureExtensions.Utilities
{
    /// <summary>
    /// The layers of a host that are framed. A host type without layers of its own is framed on virtual layers
    /// added outside (before the first layer) and inside (after the last): they hold no layer of the structure.
    /// </summary>
    public static class HostObjectProfileUtilities
    {
        public static bool IsAdditionalExternalVirtualLayer(this CompoundStructureLayerInfo layer)
        {
            return layer.Layer == null && layer.LayerIndex < 0;
        }

        public static bool IsAdditionalInternalVirtualLayer(this CompoundStructureLayerInfo layer)
        {
            return layer.Layer == null && layer.LayerIndex >= 0;
        }

        public static bool IsAdditionalVirtualExternalLayerNeeded(HostObjAttributes hostType)
        {
            return IsWithoutLayers(hostType);
        }

        public static bool IsAdditionalVirtualInternalLayerNeeded(HostObjAttributes hostType)
        {
            return IsWithoutLayers(hostType);
        }

        private static bool IsWithoutLayers(HostObjAttributes hostType)
        {
            return (hostType?.GetCompoundStructure()?.GetLayers().Count ?? 0) == 0;
        }
    }
}
