using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Enumerations;
using Prism.Events;

namespace GarveDex.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Models
{
    /// <summary>
    /// The measure details of a rule in one view, with the event aggregator that tells when a measurement of them is
    /// switched on or off.
    /// </summary>
    public class MeasureDetailsWrapper
    {
        public MeasureDetailsWrapper(ElementViewType viewType)
        {
            ViewType = viewType;
        }

        public ElementViewType ViewType { get; }

        public IEventAggregator EventAggregator { get; } = new EventAggregator();
    }
}
