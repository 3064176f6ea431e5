/*
 * Contract for measuring elements in a view frame given by RightDirection, UpDirection and Origin.
 * The main Measure overload takes the elements with faces, the element measure of the whole
 * system, a measurement strategy, a join strategy and an element type comparer. A second overload
 * takes all of its inputs bundled as one MeasurementInfo. Face measuring comes in two forms: a
 * plain one, and a joined one that also takes the owning element and an ElementMeasureRule.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using GarveDex.Geometry;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Measure;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Measure.Combination;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Measure.MeasureStrategies;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Base;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.DTOs;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Measure;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule;

namespace GarveDex.Revit.FramingDimensioning.BusinessLogic.Measure
{
    public interface IMeasurer 
    {
        XYZ RightDirection { get; }

        XYZ UpDirection { get; }

        XYZ Origin { get; }

        IEnumerable<Measurement> Measure(
            IEnumerable<ElementWithFaceMeasure> measureElements,
            ElementMeasureBase wholeSystem, 
            IMeasurementStrategy measruementStrategy, 
            IMeasurementJoinStrategy measurementJoinStrategy,
            IEqualityComparer<Element> elementTypeEqualityComparer);

        IEnumerable<Measurement> Measure(MeasurementInfo measureInfo );
        
        FacesMeasurement MeasureFacesJoined(IEnumerable<FaceAndTransfom> faces, Element element, ElementMeasureRule rule);

        FacesMeasurement MeasureFaces(IEnumerable<FaceAndTransfom> facesToMeasure);
    }
}
