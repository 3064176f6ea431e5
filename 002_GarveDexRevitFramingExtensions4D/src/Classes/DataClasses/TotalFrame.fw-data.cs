using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Details.AdditionalDetails;

namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses
{
    public partial class TotalFrame
    {
        /// <summary>The framing settings that the frame was made with (stored on the host under the layer's key).</summary>
        public DefaultFrameInfo DefaultFrameInfo { get; set; }

        public AdditionalDetailsManager AdditionalDetailsManager { get; set; }

        /// <summary>The additional details placed on the frame's elements (stored under the layer's key).</summary>
        public AdditionalDetailsManager AdditionalElementsManager { get; set; }
    }
}
