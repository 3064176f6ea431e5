using GarveDex.CompoundStructureExtensions.Classes;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.FramingServices;

namespace GarveDex.Revit.FramingExtensions4D.Frame.Layers
{
    /// <summary>
    /// A layer of a host to frame: the host, the layer, its link (the row of the host type's links), the framing
    /// configuration the link names, whether it can be framed, and the frame made for it.
    /// </summary>
    public class FrameLayerData
    {
        public FramingHost FrameHost { get; set; }

        public CompoundStructureLayerInfo Layer { get; set; }

        public HostObjectLayerConfigVM LayerLinkInfo { get; set; }

        public FrameConfigurationInfo LayerFramingConfig { get; set; }

        public PreFrameValidationError ValidationResult { get; set; }

        public TotalFrame Frame { get; set; }
    }

    /// <summary>Why a layer can't be framed.</summary>
    public enum PreFrameValidationError
    {
        Valid,
        NoConfiguration
    }

    /// <summary>A layer's validation as a configuration applied to its host reads it (NoError: <see cref="PreFrameValidationError.Valid"/>).</summary>
    public enum FrameLayerValidationResult
    {
        NoError
    }

    /// <summary>How many hosts were looked at, and how many of them can be framed whole or only in part.</summary>
    public class ValidationSummaryInfo
    {
        public int TotalCount { get; set; }

        public int OkCount { get; set; }

        public int WarningCount { get; set; }
    }
}
