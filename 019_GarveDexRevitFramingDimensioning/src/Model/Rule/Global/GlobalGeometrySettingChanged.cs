/*
 * Prism event without a payload, published when a cut's horizontal or vertical switch changes.
 */
using Prism.Events;

namespace GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Global
{
    public class GlobalGeometrySettingChanged : PubSubEvent
    {

    }
}
