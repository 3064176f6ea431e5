using System.Collections.Generic;
using Autodesk.Revit.DB;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Factories.NearestElement;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Measure.Combination;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Measure.MeasureStrategies;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Base;

namespace GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.DTOs
{
    /// <summary>
    /// What one rule measures: the elements to measure, the strategy that measures each element (grouped by the
    /// equality comparer), the strategy that joins the measurements, the whole system they belong to and the
    /// nearest elements to measure with them.
    /// </summary>
    public class MeasurementInfo
    {
        public IEnumerable<ElementMeasureBase> Measurables { get; set; } = new List<ElementMeasureBase>();

        /// <summary>Elements it holds equal are measured together; where it is an IComparer too, groups are measured in its order.</summary>
        public IEqualityComparer<Element> ElementEqualityComparer { get; set; } = EqualityComparer<Element>.Default;

        public IMeasurementStrategy MeasurementStrategy { get; set; }

        public IMeasurementJoinStrategy MeasurementJoinStrategy { get; set; }

        public ElementMeasureBase WholeSystem { get; set; }

        public NearElementMeasureInfo Nearest { get; set; }
    }
}
