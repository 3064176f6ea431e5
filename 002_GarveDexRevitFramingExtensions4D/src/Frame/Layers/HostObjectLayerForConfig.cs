/*
 * Describes a framed layer of a host's compound structure, with how it is matched and keyed. Two
 * checks compare index, function text and width within 1e-9: one against another stored layer and
 * one against a compound structure layer. Number is not compared. FrameDictionaryNames turns
 * Number into a prefix, so the frame parts of each layer get their own keys in the host's map of
 * frames.
 */
using System;

namespace GarveDex.Revit.FramingExtensions4D.Frame.Layers
{
    /// <summary>
    /// A layer of a host's compound structure that is framed, as it is stored on the host: its index, function,
    /// width and the kind of frame it gets, and the keys under which the parts of its frame are stored.
    /// </summary>
    public class HostObjectLayerForConfig
    {
        /// <summary>
        /// The number that keys this layer's frame parts. It takes no part in equality, so two
        /// entries that match the same layer may carry different numbers.
        /// </summary>
        public int Number { get; set; }

        /// <summary>
        /// The layer's zero-based place in the host type's compound structure.
        /// </summary>
        public int LayerIndex { get; set; }

        /// <summary>
        /// The function as the enum's text, so both equality checks compare strings.
        /// </summary>
        public string LayerFunction { get; set; }

        /// <summary>
        /// Compared within 1e-9, in the units the compound structure layer gives.
        /// </summary>
        public double Width { get; set; }

        public FrameLayerType FramingLayerType { get; set; }

        /// <summary>
        /// A new key set is built on each read from the current Number, so changing Number changes
        /// every key.
        /// </summary>
        public FrameDictionaryNames DicNames => new FrameDictionaryNames(Number);

        public bool EqualsTo(HostObjectLayerForConfig other)
        {
            // A null other is never equal. Widths 0.5 and 0.5 + 1e-10 count as equal, while 0.5
            // and 0.5001 do not.
            return other != null && LayerIndex == other.LayerIndex && LayerFunction == other.LayerFunction &&
                   Math.Abs(Width - other.Width) < 1e-9;
        }

        /// <summary>The layer of the host type's compound structure is this one (its index, function and width).</summary>
        public bool EqualsTo(GarveDex.CompoundStructureExtensions.Classes.CompoundStructureLayerInfo other)
        {
            // A null other, or one without Layer, is never equal. The function is compared by the
            // name of the layer's enum value.
            return other?.Layer != null && LayerIndex == other.LayerIndex && LayerFunction == other.Layer.Function.ToString() &&
                   Math.Abs(Width - other.Layer.Width) < 1e-9;
        }

        /// <summary>
        /// The keys of a frame's parts in the host's map of frames, one set a framed layer.
        /// </summary>
        public class FrameDictionaryNames
        {
            private readonly string _prefix;

            public FrameDictionaryNames(int number)
            {
                // With number 3 the prefix is "Layer3.", so SideSegments reads
                // "Layer3.SideSegments".
                _prefix = "Layer" + number + ".";
            }

            /// <summary>
            /// Each key is the prefix plus the property's own name through nameof. Renaming a
            /// property therefore changes its key, and data already stored under the old key is no
            /// longer found.
            /// </summary>
            public string SideSegments => _prefix + nameof(SideSegments);
            public string VerticalFrameSegmentGroups => _prefix + nameof(VerticalFrameSegmentGroups);
            public string MiddleStudManager => _prefix + nameof(MiddleStudManager);
            public string TopLeftProfileSegmentGroup => _prefix + nameof(TopLeftProfileSegmentGroup);
            public string TopRightProfileSegmentGroup => _prefix + nameof(TopRightProfileSegmentGroup);
            public string BottomLeftProfileSegmentGroup => _prefix + nameof(BottomLeftProfileSegmentGroup);
            public string BottomRightProfileSegmentGroup => _prefix + nameof(BottomRightProfileSegmentGroup);
            public string BottomPad => _prefix + nameof(BottomPad);
            public string TopCover => _prefix + nameof(TopCover);
            public string CommonWallFrameInfo => _prefix + nameof(CommonWallFrameInfo);
            public string TopProfileNodes => _prefix + nameof(TopProfileNodes);
            public string BottomProfileNodes => _prefix + nameof(BottomProfileNodes);
            public string FrameOpenings => _prefix + nameof(FrameOpenings);
            public string TJoinsManger => _prefix + nameof(TJoinsManger);
            public string DefaultFrameInfo => _prefix + nameof(DefaultFrameInfo);
            public string NoggingManagers => _prefix + nameof(NoggingManagers);
            public string VerticalNoggingManagers => _prefix + nameof(VerticalNoggingManagers);
            public string CutOpeningNoggingManagers => _prefix + nameof(CutOpeningNoggingManagers);
            public string VerticalFreeNoggingManager => _prefix + nameof(VerticalFreeNoggingManager);
            public string FrameDetailsId => _prefix + nameof(FrameDetailsId);
            public string VerticalHoleManager => _prefix + nameof(VerticalHoleManager);
            public string DetailsOnHorizontalManager => _prefix + nameof(DetailsOnHorizontalManager);
            public string DetailsOnStudsJoistsManager => _prefix + nameof(DetailsOnStudsJoistsManager);
            public string AdditionalDetailsManager => _prefix + nameof(AdditionalDetailsManager);
            public string AdditionalElementsManager => _prefix + nameof(AdditionalElementsManager);
            public string BracingManager => _prefix + nameof(BracingManager);
            public string BracingGroupManager => _prefix + nameof(BracingGroupManager);
            public string SplitsOfFrame => _prefix + nameof(SplitsOfFrame);
            public string ExternalAdditionalFrameElements => _prefix + nameof(ExternalAdditionalFrameElements);
            public string AdditionalHorizontalElements => _prefix + nameof(AdditionalHorizontalElements);
            public string AdditionalVerticalElements => _prefix + nameof(AdditionalVerticalElements);
        }
    }
}
