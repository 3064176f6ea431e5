using Autodesk.Revit.DB;

namespace GarveDex.CompoundStructureExtensions.Classes
{
    /// <summary>
    /// A layer of a host's compound structure, as the framing and part tools read it.
    /// </summary>
    public class CompoundStructureLayerInfo
    {
        public CompoundStructureLayer Layer { get; set; }
    }
}
