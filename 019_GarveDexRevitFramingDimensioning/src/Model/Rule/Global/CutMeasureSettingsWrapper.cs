/*
 * Wraps a CutMeasureSettings for UI binding, with each property reading straight from the model
 * and writing through the base class SetValue. Changing either direction switch also publishes
 * GlobalGeometrySettingChanged on the shared event aggregator, so subscribers such as the rule
 * wrapper can recompute the header colour from HasMeasures. The label and image path properties
 * are plain UI text kept only on the wrapper, not in the model.
 */
using GarveDex.Revit.FramingDimensioning.UI.Base;
using Prism.Events;

namespace GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Global
{
    public class CutMeasureSettingsWrapper : ModelWrapper<CutMeasureSettings>
    {
        private readonly IEventAggregator _eventAggregator;

        public CutMeasureSettingsWrapper(CutMeasureSettings model, IEventAggregator eventAggregator)
            : base(model)
        {
            _eventAggregator = eventAggregator;
        }

        public bool CreateHorizontalDimensions
        {
            get { return Model.CreateHorizontalDimensions; }
            set
            {
                SetValue(value);
                // Published after SetValue so subscribers that call HasMeasures see the new value;
                // only the two direction switches feed HasMeasures, which is why JoinDimensions
                // and the threshold publish nothing.
                _eventAggregator.GetEvent<GlobalGeometrySettingChanged>().Publish();
            }
        }

        public bool CreateVerticalDimensions
        {
            get { return Model.CreateVerticalDimensions; }
            set
            {
                SetValue(value);
                _eventAggregator.GetEvent<GlobalGeometrySettingChanged>().Publish();
            }
        }

        public bool JoinDimensions
        {
            get { return Model.JoinDimensions; }
            set { SetValue(value); }
        }

        public double DimensionIfGreaterThan
        {
            get { return Model.DimensionIfGreaterThan; }
            set { SetValue(value); }
        }

        public bool IsExpandedUI
        {
            get { return Model.IsExpandedUI; }
            set { SetValue(value); }
        }

        public bool HasMeasures()
        {
            return Model.HasMeasures();
        }

        #region UI
        public string MinimalDimensionLabel { get; set; }

        public string HeaderLabel { get; set; }

        public string ImagePath { get; set; }
        #endregion UI
    }
}
