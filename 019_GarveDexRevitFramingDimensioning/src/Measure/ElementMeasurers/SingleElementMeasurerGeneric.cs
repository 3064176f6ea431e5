/*
 * Measures a single element with one rule, one dimension type and an optional view by delegating
 * to ElementMeasurerGeneric. Each Measure call builds a fresh measurer, sets its dimension type
 * from the repository and returns the dimensions it produces.
 */
using Autodesk.Revit.DB;
using System.Collections.Generic;
using GarveDex.BimCore.Extentions;
using GarveDex.Revit.Extentions;
using GarveDex.Geometry;
using GarveDex.WorkshopDrawings.Model;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.DTOs;
using GarveDex.ElementUtils;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using GarveDex.Common.ValueProviders.Implementations;

namespace GarveDex.Revit.FramingDimensioning.BusinessLogic.Measure.ElementMeasurers
{
    public class SingleElementMeasurerGeneric : IElementMeasurer<Element>
    {
        private ElementExtentions.DocumentContainer _docH;
        private ElementMeasureRule _measurementRule;
        private DataAccess.Repositories.DimensionTypesRepository _dimensionTypeProvider;
        private View _view;
        public SingleElementMeasurerGeneric(ElementExtentions.DocumentContainer docH, ElementMeasureRule rule, DataAccess.Repositories.DimensionTypesRepository dimensionTypeProvider, View view)
        {
            _docH = docH;
            _measurementRule = rule;
            _dimensionTypeProvider = dimensionTypeProvider;
            _view = view;
        }
        /// <summary>
        /// A null element returns null rather than an empty sequence.
        /// </summary>
        public IEnumerable<Dimension> Measure(Element item)
        {
            IList<Dimension> dims = null;
            if (item != null)
            {
                ElementMeasurerGeneric ele = null;
                // When a view is given, the measurer receives it through a QuickProvider;
                // otherwise it is built from the UI document alone.
                if (_view != null)
                {
                    ele = new ElementMeasurerGeneric(_docH.UiDoc, new QuickProvider<View>(_view));
                }
                else
                {
                    ele = new ElementMeasurerGeneric(_docH.UiDoc);
                }
                // The rule's dimension type is looked up by id and set on the dimensioner before
                // MeasureElement runs.
                ele.Dimensioner.DimensionType = _dimensionTypeProvider.GetDimensionType(_measurementRule.DimensionType.Id);
                dims = ele.MeasureElement(item, _measurementRule, _view);
            }
            return dims;
        }

    }
    
}
