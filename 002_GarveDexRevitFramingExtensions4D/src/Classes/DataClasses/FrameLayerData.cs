using GarveDex.CompoundStructureExtensions.Classes;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using GarveDex.Revit.FramingExtensions4D.Classes.Validation.PreFrameValidate;
using GarveDex.Revit.FramingExtensions4D.Frame.Layers;

namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses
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
}
