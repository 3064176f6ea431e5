// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    /// <summary>The layers of a wall, floor or roof type, outside first, with its wall sweeps and reveals.</summary>
    public partial class CompoundStructure
    {
        private List<CompoundStructureLayer> _layers;
        private readonly List<WallSweepInfo> _sweeps = new List<WallSweepInfo>();

        public static CompoundStructure CreateSimpleCompoundStructure(IList<CompoundStructureLayer> layers) =>
            new CompoundStructure { _layers = layers.Select(Copy).ToList() };

        private static CompoundStructureLayer Copy(CompoundStructureLayer l) => new CompoundStructureLayer(l.Width, l.Function, l.MaterialId);

        internal CompoundStructure Copy()
        {
            var copy = CreateSimpleCompoundStructure(_layers);
            copy._sweeps.AddRange(_sweeps);
            return copy;
        }

        public IList<CompoundStructureLayer> GetLayers() => _layers.Select(Copy).ToList();
        public double GetWidth() => _layers.Sum(l => l.Width);

        /// <summary>Stand-in: whether layers vary over the height; the stand-in's structures are simple.</summary>
        public bool IsVerticallyCompound => false;

        public IList<WallSweepInfo> GetWallSweepsInfo(WallSweepType sweepType) => _sweeps.Where(s => s.WallSweepType == sweepType).ToList();
        public void ClearWallSweeps(WallSweepType sweepType) => _sweeps.RemoveAll(s => s.WallSweepType == sweepType);

        /// <summary>Stand-in: the structure has no shell layers; all layers are core, from the first to the last.</summary>
        public int GetFirstCoreLayerIndex() => 0;
        public int GetLastCoreLayerIndex() => _layers.Count - 1;

        /// <summary>Stand-in: no layer is marked structural (-1).</summary>
        public int StructuralMaterialIndex => -1;
    }
}
