/*
 * Builds TextNoteFormulaEvaluator instances wired to three sources: parameter values from
 * SmartDimensionTextNoteParameterEvaluator, measured-element counts read from a dimension's stored
 * settings, and group ids from ElementGroupingByMeasureConfig. The document and filter provider
 * are kept for each Create call.
 */
using GarveDex.Common.ValueProviders.Interfaces;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Comparers.Equality;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Manager;
using GarveDex.Revit.FramingDimensioning.DataAccess.Repositories;
using GarveDex.WorkshopDrawings.TextNote.TextNoteFormula;
using Autodesk.Revit.DB;
using System;

namespace GarveDex.Revit.FramingDimensioning.BusinessLogic.Measure
{
    public class TextNoteFormuleEvaluatorFactory
    {
        private readonly Document _doc;
        private readonly ISmartDimensionsAvailableParameterFilters _documentParameterProvider;
        private readonly IValueProvider<Element, MeasurementSettingsFromDimensionConfig> _smartDimensionInfoProvider;


        public TextNoteFormuleEvaluatorFactory(Document doc, ISmartDimensionsAvailableParameterFilters documentParameterProvider)
        {
            _doc = doc;
            _documentParameterProvider = documentParameterProvider;
            // Dimension settings are read back through DimensionSettingsPersister, which serves as
            // the value provider for element measurement settings.
            _smartDimensionInfoProvider = new DimensionSettingsPersister();
        }

        /// <summary>
        /// A new parameter evaluator is created on every call, so each formula evaluator gets its
        /// own repository lookup.
        /// </summary>
        public TextNoteFormulaEvaluator Create()
        {
            Func<Element, int> getMeasuredPartFormFormulaGrouping = (e) => ElementGroupingByMeasureConfig.GetGroupId(e);

            return new TextNoteFormulaEvaluator(
                new SmartDimensionTextNoteParameterEvaluator(_doc, _documentParameterProvider).Evaluate, 
                GetSmartDimensionsMeasuredElementCountWithoutTotal,
                getMeasuredPartFormFormulaGrouping);
        }

        /// <summary>
        /// Returns the stored measured-element count excluding the total when the dimension's
        /// settings hold a value other than -1; a null dimension, a stored -1 or any exception
        /// gives defaultCount.
        /// </summary>
        private int GetSmartDimensionsMeasuredElementCountWithoutTotal(Dimension dim, int defaultCount)
        {
            try
            {
                if (dim != null)
                {
                    var inf = _smartDimensionInfoProvider.Provide(dim);

                    if (inf?.TotalMeasuredElementWithoutTotal != -1)
                    {
                        return inf.TotalMeasuredElementWithoutTotal;
                    }
                }
            }
            catch { }

            return defaultCount;
        }
    }
}
