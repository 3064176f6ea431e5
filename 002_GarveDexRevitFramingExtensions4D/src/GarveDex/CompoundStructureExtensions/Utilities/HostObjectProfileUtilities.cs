using System;
using System.Collections.Generic;
using System.Linq;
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

        /// <summary>
        /// The layers of the host's type, from the exterior, with where each lies towards the core.
        /// </summary>
        public static List<CompoundStructureLayerInfo> GetAllLayers(HostObject host)
        {
            var structure = (host?.Document.GetElement(host.GetTypeId()) as HostObjAttributes)?.GetCompoundStructure();
            if (structure == null)
            {
                return new List<CompoundStructureLayerInfo>();
            }
            var first = structure.GetFirstCoreLayerIndex();
            var last = structure.GetLastCoreLayerIndex();
            return structure.GetLayers().Select((layer, i) => new CompoundStructureLayerInfo
            {
                Layer = layer,
                LayerIndex = i,
                IsInCoreBoundary = i >= first && i <= last,
                IsExteriorFromCore = i < first,
                IsStructuralMaterialIndexInCoreBoundary = i == structure.StructuralMaterialIndex && i >= first && i <= last
            }).ToList();
        }

        /// <summary>
        /// Each layer with the parts made from it: the parts of the layer's material (a part takes its layer's
        /// material), each part with the first such layer.
        /// </summary>
        public static List<Tuple<CompoundStructureLayerInfo, List<Part>>> BindLayersWithParts(List<CompoundStructureLayerInfo> layers, List<Part> parts, XYZ bottomToTop)
        {
            var bound = layers.Select(x => Tuple.Create(x, new List<Part>())).ToList();
            foreach (var part in parts)
            {
                var materialId = part.get_Parameter(BuiltInParameter.DPART_MATERIAL_ID_PARAM)?.AsElementId();
                bound.FirstOrDefault(x => x.Item1.Layer != null && x.Item1.Layer.MaterialId == materialId)?.Item2.Add(part);
            }
            return bound;
        }
    }
}
