using System.Collections.Generic;
using Autodesk.Revit.DB;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Manager;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Measure.Enums;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Enumerations;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.DTOs;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using GarveDex.WorkshopDrawings.TextNote;
using GarveDex.WorkshopDrawings.TextNote.Settings.Model;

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

        public DimensionType DimensionType { get; set; }

        public ElementType TagType { get; set; }

        public TextNoteText TextNoteText { get; set; }

        public bool CreateTextNotes { get; set; }

        public MainTextNoteSettings MainTextNoteSettings { get; set; }

        /// <summary>The category of the rule that made it, or -1.</summary>
        public long RuleCategory { get; set; } = -1;

        /// <summary>The group (<see cref="ViewRuleGroupId"/>) of the rule that made it, or -1.</summary>
        public int RuleGroupId { get; set; } = -1;

        /// <summary>The rule that made it and the position of the measured elements in the view.</summary>
        public string RuleUid { get; set; }

        public bool FlipDimension { get; set; }

        public AddTotalMeasurementMode AddTotalMeasurementsMode { get; set; }

        /// <summary>The comparer the rule grouped its elements by.</summary>
        public IEqualityComparer<Element> GroupElementEqualityComparer { get; set; }

        public MeasurementSettingsFromDimensionConfig MeasurementSettingsFromDimensionConfig { get; set; }

        public bool IsTotalMeasurement { get; set; }

        /// <summary>The side (bottom or top) of its position on the measured objects.</summary>
        public VerticalDirection FromSimplifiedDimensionPositionToVerticalSide() =>
            SimplifiedDimensionPositionOnSide.HasFlag(PositionType.Bottom) ? VerticalDirection.Bottom : VerticalDirection.Top;

        /// <summary>The side (left or right) of its position on the measured objects.</summary>
        public HorizontalDirection FromSimplifiedDimensionPositionToHorizontalSide() =>
            SimplifiedDimensionPositionOnSide.HasFlag(PositionType.Left) ? HorizontalDirection.Left : HorizontalDirection.Right;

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
