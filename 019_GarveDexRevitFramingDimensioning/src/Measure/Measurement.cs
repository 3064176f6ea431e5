using System.Collections.Generic;
using Autodesk.Revit.DB;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Measure.Enums;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.DTOs;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using GarveDex.WorkshopDrawings.TextNote;

namespace GarveDex.Revit.FramingDimensioning.BusinessLogic.Measure
{
    /// <summary>
    /// A measurement of elements: the references one dimension measures and the settings of the rule that made it.
    /// </summary>
    public class Measurement : MeasurementBase
    {
        /// <param name="orderDirection">The direction of the dimension line.</param>
        /// <param name="direction">The side the dimension line moves to.</param>
        public Measurement(XYZ orderDirection, XYZ direction) : base(orderDirection, direction)
        {
        }

        public MeasurementState MeasurementState { get; set; }

        public MeasurementCategory MeasurementCategoryType { get; set; }

        /// <summary>The direction a sloped structural framing is really measured along (its location line).</summary>
        public XYZ RealMeasurementDirectionInSlopedStrFraming { get; set; }

        public XYZ PerpendicularToRealMeasurementDirectionInSlopedStrFraming { get; set; }

        /// <summary>A mark of where the measurement came from, e.g. "DiagonalTotalInTab".</summary>
        public string Tag { get; set; }

        /// <summary>The side of the measured objects the dimension lies on, for its text notes.</summary>
        public PositionType SimplifiedDimensionPositionOnSide { get; set; }

        /// <summary>The outline of the measured object, where the dimension is placed by its sides.</summary>
        public GabaritOfMeasuredObject Gabarit { get; set; }

        /// <summary>Sets the offset of a measurement that is moved to its side on its own (nearest elements).</summary>
        public MoveToSideManager MoveToSideManager { get; set; }

        /// <summary>Moved to its side with the others, even where its offset is set separately.</summary>
        public bool MoveDimensionsAsStandard { get; set; }

        /// <summary>The rule measured grouped elements, one measurement standing for each group.</summary>
        public bool AppliesToGroupedElement { get; set; }

        public SplitDimensionOnEqualitySettings SplitSettings { get; set; }

        /// <summary>True for a sloped structural framing's measurement, which is not moved to the sides.</summary>
        public bool IsSlopedStrFraming() => MeasurementCategoryType == MeasurementCategory.Sloped;

        /// <summary>Measures the references of the other measurements too.</summary>
        public void AddRange(IEnumerable<Measurement> measurements)
        {
            foreach (Measurement measurement in measurements)
            {
                foreach (KeyValuePair<XYZ, Reference> segment in measurement.MeasureSegments)
                {
                    Add(segment.Key, segment.Value);
                }
            }
        }
    }
}
