using GarveDex.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ModelWrappers;
using Prism.Events;

namespace GarveDex.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Events
{
    /// <summary>
    /// Another configuration was chosen in the configuration tree window.
    /// </summary>
    public class MeasureConfigurationChangeEvent : PubSubEvent<MeasureConfigurationWrapper>
    {
    }
}
