using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Enumerations;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Enumerations;
using GarveDex.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ModelWrappers;
using Prism.Events;

namespace GarveDex.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Models
{
    /// <summary>
    /// The nearest-element measurements of a rule in one view: horizontal and vertical, sharing the event aggregator
    /// that tells when one of them is switched on or off.
    /// </summary>
    public class MeasureNearDetailsWrapper
    {
        public MeasureNearDetailsWrapper(ElementViewType viewType)
        {
            ViewType = viewType;
            HorizontalDetails = new NearestElementMeasurementDetailsWrapper(viewType, MeasurementType.Horizontal, EventAggregator);
            VerticalDetails = new NearestElementMeasurementDetailsWrapper(viewType, MeasurementType.Vertical, EventAggregator);
        }

        public ElementViewType ViewType { get; }

        public IEventAggregator EventAggregator { get; } = new EventAggregator();

        public NearestElementMeasurementDetailsWrapper HorizontalDetails { get; }

        public NearestElementMeasurementDetailsWrapper VerticalDetails { get; }
    }
}
