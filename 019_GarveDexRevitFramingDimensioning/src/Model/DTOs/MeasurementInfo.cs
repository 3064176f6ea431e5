using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Factories.NearestElement;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Measure;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Measure.Combination;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Measure.MeasureStrategies;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Base;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Enumerations;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Enumerations;
using GarveDex.WorkshopDrawings.Model;
using GarveDex.WorkshopDrawings.TextNote;
using GarveDex.WorkshopDrawings.TextNote.Settings.Model;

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

        /// <summary>What the rule measured; filled when it is measured.</summary>
        public List<Measurement> Measurements { get; } = new List<Measurement>();

        /// <summary>The side (bottom or top) horizontal dimensions lie on.</summary>
        public VerticalDirection VerticalSide { get; set; } = VerticalDirection.Top;

        /// <summary>The side (left or right) vertical dimensions lie on.</summary>
        public HorizontalDirection HorizontalSide { get; set; } = HorizontalDirection.Right;

        public DimensionType DimensionType { get; set; }

        public ElementType TagType { get; set; }

        public SplitDimensionOnEqualitySettings SplitSettings { get; set; }

        public TextNoteText TextNoteText { get; set; }

        public bool CreateTextNotes { get; set; }

        public MainTextNoteSettings MainTextNoteSettings { get; set; }

        /// <summary>Its measurements are joined with the other rules' measurements of the same direction.</summary>
        public bool JoinMeasures { get; set; }

        /// <summary>Grids and levels whose references its measurements take too.</summary>
        public IncludeToMeasureSettings IncludeToMeasureSettings { get; set; }

        /// <summary>How the measured elements lie in the view.</summary>
        public ElementViewType ElementPositionInView { get; set; }

        public bool OnlyMeasureTwoReferencesClosestToStartEnd { get; set; }

        public long RuleCategory { get; set; } = -1;

        public int RuleGroupId { get; set; } = -1;

        public string RuleUid { get; set; }

        public bool FlipDimension { get; set; }

        public AddTotalMeasurementMode AddTotalMeasurementsMode { get; set; }

        /// <summary>An empty measurement info, for measurements made outside of a rule.</summary>
        public static MeasurementInfo GetEmpty() => new MeasurementInfo();

        /// <summary>True where the rule measures groups of elements (its comparer holds different elements equal).</summary>
        public bool GroupingApplied() => !(ElementEqualityComparer is EqualityComparer<Element>);

        /// <summary>The planes, across the direction, at the first and the last point its elements are measured at.</summary>
        public TwoBoundingPlanes GetBounds(XYZ direction)
        {
            var points = Measurables.SelectMany(m => m.GetAllReferences()).Select(r => r.Key).OrderBy(p => p.DotProduct(direction)).ToList();
            return points.Count == 0
                ? null
                : new TwoBoundingPlanes(Plane.CreateByNormalAndOrigin(direction, points.First()), Plane.CreateByNormalAndOrigin(direction, points.Last()));
        }
    }
}
