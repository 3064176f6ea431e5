using System.Collections.Generic;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using Prism.Events;

namespace GarveDex.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Events
{
    /// <summary>
    /// The rules of the configuration, in the order the tree now shows them.
    /// </summary>
    public class MeasureRulesOrderChangeEvent : PubSubEvent<IEnumerable<MeasureRule>>
    {
    }
}
