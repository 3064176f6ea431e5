/*
 * Answers questions about a modified part's layer and the joins at its wall's two ends, so callers
 * can choose which configuration settings apply. The constructor reads the side, the layer order
 * and each end's join type from PartJoinInfo once. Every join query then works only on those two
 * stored join types. Most of them ask whether either end has one of a set of types, through
 * HasJoin. The free start and free end queries look only at their own end. The composite queries
 * combine the simpler ones with OR.
 */
using System.Linq;
using GarveDex.Revit.FramingExtensions4D.Forms.PartConfiguration.Model;
using GarveDex.Revit.FramingExtensions4D.FramingJoins.JoinTypes;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Parts.Split.Modify
{
    /// <summary>
    /// The layer of a part that is modified and the joins of its wall's ends: which settings of a part or sheathing
    /// configuration apply to it. The F-prefixed corner and T joins (FLE, FLI, VFE, VFI, FTI) are the butt-connected
    /// ends, the others the long ends; F and FTS are free ends, FS and FE the start and end connections.
    /// </summary>
    public class PartLayerMetadata
    {
        /// <summary>
        /// Holds the start type, then the end type. An entry is null where that end has no join
        /// info; HasJoin skips nulls, so a missing end never matches.
        /// </summary>
        private readonly WallJoinType?[] _joinTypes;
        private readonly WallJoinType? _startJoinType;
        private readonly WallJoinType? _endJoinType;

        public PartLayerMetadata(PartJoinInfo partJoinInfo)
        {
            IsExterior = partJoinInfo.IsOuter;
            IsFirstLayer = partJoinInfo.IsFirst;
            // Only Wall0JoinType of each end is read. A null StartJoinInfo or EndJoinInfo leaves
            // that end null instead of throwing.
            _startJoinType = partJoinInfo.StartJoinInfo?.Wall0JoinType;
            _endJoinType = partJoinInfo.EndJoinInfo?.Wall0JoinType;
            _joinTypes = new[] { _startJoinType, _endJoinType };
        }

        public bool IsExterior { get; }

        public bool IsFirstLayer { get; }

        /// <summary>
        /// True when at least one end's type is among those given. For example, with start LI and
        /// end null, HasJoin(L, LI) is true and HasJoin(T) is false.
        /// </summary>
        private bool HasJoin(params WallJoinType[] joinTypes) => _joinTypes.Any(x => x.HasValue && joinTypes.Contains(x.Value));

        public bool IsPartOnWallWithLConnection() => HasJoin(WallJoinType.L, WallJoinType.LI, WallJoinType.FLE, WallJoinType.FLI);

        public bool IsPartOnWallWithVConnection() => HasJoin(WallJoinType.V, WallJoinType.VI, WallJoinType.VFE, WallJoinType.VFI);

        public bool IsPartOnWallWithTConnection() => HasJoin(WallJoinType.T, WallJoinType.FTI);

        /// <summary>
        /// Free ends count as well, so an F at the start alone makes this true.
        /// </summary>
        public bool IsPartOnWallWithAnyEndConnection() => IsPartOnWallWithStartOrEndConnection() || IsPartOnWallWithFreeStartConnection() || IsPartOnWallWithFreeEndConnection();

        public bool IsPartOnWallWithStartOrEndConnection() => IsPartOnWallWithStartConnection() || IsPartOnWallWithEndConnection();

        /// <summary>
        /// FS is matched at either end, not just the start, and FE below is matched the same way.
        /// </summary>
        public bool IsPartOnWallWithStartConnection() => HasJoin(WallJoinType.FS);

        public bool IsPartOnWallWithEndConnection() => HasJoin(WallJoinType.FE);

        /// <summary>
        /// Checks the start only, so an F or FTS at the end leaves this false.
        /// </summary>
        public bool IsPartOnWallWithFreeStartConnection() => _startJoinType == WallJoinType.F || _startJoinType == WallJoinType.FTS;

        public bool IsPartOnWallWithFreeEndConnection() => _endJoinType == WallJoinType.F || _endJoinType == WallJoinType.FTS;

        public bool IsPartOnWallWithInnerCornerLConnection() => HasJoin(WallJoinType.LI, WallJoinType.FLI);

        public bool IsPartOnWallWithOuterCornerLConnection() => HasJoin(WallJoinType.L, WallJoinType.FLE);

        public bool IsPartOnWallWithInnerCornerVConnection() => HasJoin(WallJoinType.VI, WallJoinType.VFI);

        public bool IsPartOnWallWithOuterCornerVConnection() => HasJoin(WallJoinType.V, WallJoinType.VFE);

        public bool IsWallInnerCornerLConnectionWithButtEnd() => HasJoin(WallJoinType.FLI);

        public bool IsWallInnerCornerLConnectionWithLongEnd() => HasJoin(WallJoinType.LI);

        public bool IsWallOuterCornerLConnectionWithButtEnd() => HasJoin(WallJoinType.FLE);

        public bool IsWallOuterCornerLConnectionWithLongEnd() => HasJoin(WallJoinType.L);

        public bool IsWallInnerCornerVConnectionWithButtEnd() => HasJoin(WallJoinType.VFI);

        public bool IsWallInnerCornerVConnectionWithLongEnd() => HasJoin(WallJoinType.VI);

        public bool IsWallOuterCornerVConnectionWithButtEnd() => HasJoin(WallJoinType.VFE);

        public bool IsWallOuterCornerVConnectionWithLongEnd() => HasJoin(WallJoinType.V);

        public bool IsWallTConnectionWithButtEnd() => HasJoin(WallJoinType.FTI);

        public bool IsWallTConnectionWithLongEnd() => HasJoin(WallJoinType.T);
    }
}
