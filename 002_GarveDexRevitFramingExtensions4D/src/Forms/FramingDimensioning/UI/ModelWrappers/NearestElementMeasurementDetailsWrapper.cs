using GarveDex.Common.Model;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Enumerations;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Enumerations;
using GarveDex.Wpf.Extensions.Base;
using GarveDex.WorkshopDrawings.TextNote;
using Prism.Events;

namespace GarveDex.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ModelWrappers
{
    /// <summary>
    /// How an element is measured to its nearest neighbour in one direction of one view: whether it is, with which
    /// dimension type and text. Switching Measure tells the rule's other panes (MeasureSettingChanged).
    /// </summary>
    public class NearestElementMeasurementDetailsWrapper : BindableBase
    {
        private readonly IEventAggregator _eventAggregator;
        private bool _measure;
        private DisplayModel _dimensionType;

        public NearestElementMeasurementDetailsWrapper(ElementViewType viewType, MeasurementType measurementType, IEventAggregator eventAggregator)
        {
            ViewType = viewType;
            MeasurementType = measurementType;
            _eventAggregator = eventAggregator;
        }

        public ElementViewType ViewType { get; }

        public MeasurementType MeasurementType { get; }

        public bool Measure
        {
            get => _measure;
            set
            {
                if (SetProperty(ref _measure, value))
                    _eventAggregator.GetEvent<MeasureSettingChanged>().Publish(value);
            }
        }

        public DisplayModel DimensionType
        {
            get => _dimensionType;
            set => SetProperty(ref _dimensionType, value);
        }

        public TextNoteText TextNoteText { get; set; } = new TextNoteText();
    }
}
