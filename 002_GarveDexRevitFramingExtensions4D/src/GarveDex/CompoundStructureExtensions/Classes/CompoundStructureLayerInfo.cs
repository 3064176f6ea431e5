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
    }
}
