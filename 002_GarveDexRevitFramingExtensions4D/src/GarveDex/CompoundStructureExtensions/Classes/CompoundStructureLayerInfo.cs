using Autodesk.Revit.DB;

namespace GarveDex.CompoundStructureExtensions.Classes
{
    /// <summary>
    /// A layer of a host's compound structure, as the framing and part tools read it.
    /// </summary>
    public class CompoundStructureLayerInfo
    {
        public CompoundStructureLayer Layer { get; set; }

        /// <summary>The layer's place in its host type's structure, from the exterior (0).</summary>
        public int LayerIndex { get; set; }

        /// <summary>The layer lies between the core boundaries of its structure.</summary>
        public bool IsInCoreBoundary { get; set; }

        /// <summary>The layer lies outside the core, on the exterior side.</summary>
        public bool IsExteriorFromCore { get; set; }

        /// <summary>The layer is the structure's structural layer and lies in the core.</summary>
        public bool IsStructuralMaterialIndexInCoreBoundary { get; set; }

        /// <summary>
        /// The same layer: at the same place, of the same function and width.
        /// </summary>
        public bool EqualsTo(CompoundStructureLayerInfo other)
        {
            return other != null && LayerIndex == other.LayerIndex && Layer?.Function == other.Layer?.Function &&
                   System.Math.Abs((Layer?.Width ?? 0) - (other.Layer?.Width ?? 0)) < 1e-9;
        }
    }
}
