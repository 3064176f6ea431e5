/*
 * Exposes GlobalGeometryMeasureSettings to the UI, with each bound property reading the model and
 * writing through the base SetValue. The list of selectable dimension types is read from the
 * repository when the wrapper is built. Unlike CutMeasureSettingsWrapper, nothing here publishes
 * GlobalGeometrySettingChanged, so these settings take no part in the tab header colour.
 */
using System.Collections.Generic;
using GarveDex.Common.Model;
using GarveDex.Repository.Repositories.Interfaces;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Enumerations;
using GarveDex.Revit.FramingDimensioning.UI.Base;

namespace GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Global
{
    public class GlobalGeometryMeasureSettingsWrapper : ModelWrapper<GlobalGeometryMeasureSettings>
    {
        public IEnumerable<DisplayModel> DimensionTypes { get; private set; }

        public GlobalGeometryMeasureSettingsWrapper(GlobalGeometryMeasureSettings model, IGetRepositoryWithMaybe<DisplayModel> dimensionTypesRepository) : base(model)
        {
            // Called once per wrapper; the property has a private setter, so this result is what
            // the UI offers as choices for DimensionType.
            DimensionTypes = dimensionTypesRepository.Get();
        }

        public DisplayModel DimensionType
        {
            get { return Model.DimensionType; }
            set { SetValue(value); }
        }

        public DimensionPositioningRules PositioningRule
        {
            get { return Model.PositioningRule; }
            set { SetValue(value); }
        }

        public bool JoinStandardAndNonStandardCuts
        {
            get { return Model.JoinStandardAndNonStandardCuts; }
            set { SetValue(value);  }
        }

        public bool IsExpandedUI
        {
            get { return Model.IsExpandedUI; }
            set { SetValue(value); }
        }

        #region UI

        /// <summary>
        /// The model property discards any assignment and always returns double.MaxValue, which
        /// this getter passes on.
        /// </summary>
        public double CutIsOpeningIfBiggerThen
        {
            get { return Model.CutIsOpeningIfBiggerThen; }
            set { SetValue(value); }
        }

        public string HeaderLabel { get; set; }

        public string ImagePath { get; set; }
        #endregion UI
    }
}
