/*
 * Draws corner lines that connect horizontal and vertical dimensions in a view when both measure
 * the same thing. The public JoinDimensionsByCorner builds the view plane and passes each
 * horizontal dimension to the per-horizontal overload. That overload picks the matching vertical
 * dimensions and reserves them in a shared map, keyed by the vertical's side and the horizontal's
 * side. The per-pair overload intersects the two dimension lines and draws two detail curves, one
 * from each dimension's end to the intersection. Joined pairs and created curves build up in
 * public lists across calls, and exceptions are swallowed at every level, so a failing pair is
 * skipped.
 */
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;
using GarveDex.Revit.Extentions;
using GarveDex.Geometry;
using GarveDex.ElementUtils;
using GarveDex.ElementExtentions;
using GarveDex.WorkshopDrawings.Model;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.DTOs;
using GarveDex.WorkshopDrawings.TextNote.Settings.Model;
using GarveDex.WorkshopDrawings.TextNote;
using GarveDex.WorkshopDrawings.TextNote.Underline;
using GarveDex.WorkshopDrawings.TextNote.TextNoteFormula;
using GarveDex.Common.ValueProviders.Implementations;
using Autodesk.Revit.UI;
using GarveDex.Common;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Comparers.Equality;

namespace GarveDex.Revit.FramingDimensioning.BusinessLogic.Measure.ElementMeasurers
{
    public class DimensionByCornerJoiner
    {
        private Plane _viewPlane;
        private readonly View _view;
        private readonly TextNoteAnnotationSettings _settings;
        private readonly FourBoundingPlanes _elementSidePlanes;
        private readonly IDetailLineStyleSetter _detailLineStyleSetter;
        /// <summary>
        /// Ids of each (horizontal, vertical) pair that received corner lines; the per-horizontal
        /// overload compares this count before and after a join to tell whether it succeeded.
        /// </summary>
        public List<Tuple<ElementId, ElementId>> JoinedDimesions = new List<Tuple<ElementId, ElementId>>();
        /// <summary>
        /// Detail curves created as corner lines: two per joined pair, the horizontal one added
        /// first.
        /// </summary>
        public List<Element> CreatedCorners = new List<Element>();
        private HashSet<string> _alreadyJoinedSmartDimension = new HashSet<string>();

        /// <summary>
        /// Sets of reserved vertical dimension UniqueIds, indexed first by the vertical's side
        /// (Left/Right) and then by the horizontal's side (Bottom/Top); a reserved vertical is not
        /// offered again for that corner, even on later calls to the public method.
        /// </summary>
        private Dictionary<PositionType, Dictionary<PositionType, HashSet<string>>> _alreadyJoinedMap = new Dictionary<PositionType, Dictionary<PositionType, HashSet<string>>>()
{
    {
        PositionType.Left,
        new Dictionary<PositionType, HashSet<string>>
        {
            { PositionType.Bottom, new HashSet<string>() },
            { PositionType.Top, new HashSet<string>() }
        }
    }
    ,
    {
        PositionType.Right,
        new Dictionary<PositionType, HashSet<string>>
        {
            { PositionType.Bottom, new HashSet<string>() },
            { PositionType.Top, new HashSet<string>() }
        }
    }
};
        public DimensionByCornerJoiner(View view, TextNoteAnnotationSettings settings, FourBoundingPlanes elementSidePlanes, IDetailLineStyleSetter detailLineStyleSetter)
        {
            _detailLineStyleSetter = detailLineStyleSetter;
            _settings = settings;
            _elementSidePlanes = elementSidePlanes;
            _view = view;
        }
        
/// <summary>
/// _viewPlane is built here from the view direction and origin and is read by the per-pair
/// overload, so the private overloads depend on this method running first. Horizontal entries whose
/// Dimension is null are skipped.
/// </summary>
public void JoinDimensionsByCorner(List<Tuple<Dimension, DimensionMeasure>> horizontal, List<Tuple<Dimension, DimensionMeasure>> vertical)
{
    try
    {
        if (_settings.IsJoinCorners())
        {
            _viewPlane = PlaneUtils.NewPlane(_view.ViewDirection, _view.Origin);
            foreach (var hor in horizontal)
            {
                if (hor.Item1 != null)
                {
                    JoinDimensionsByCorner(hor, vertical);
                }
            }
        }

    }
    catch
    {


    }

}
        private void JoinDimensionsByCorner(Tuple<Dimension, DimensionMeasure> hor, List<Tuple<Dimension, DimensionMeasure>> vertical)
        {
           
            try
            {
                var joinWith = new List<Tuple<Dimension, DimensionMeasure>>();
                var joinMaps = new Dictionary<Tuple<Dimension, DimensionMeasure>, HashSet<string>>();
                var measuringSame = vertical.FindAll(x => IsMeasuringSameThings(x, hor));
                // Any side other than Bottom or Top, including a missing measurement, counts as
                // Bottom for the horizontal dimension.
                PositionType PositionOnSide1 = hor.Item2?.Measurement?.SimplifiedDimensionPositionOnSide ?? PositionType.Bottom;
                if (PositionOnSide1 is not (PositionType.Bottom or PositionType.Top))
                {
                    PositionOnSide1 = PositionType.Bottom;
                }

                foreach (var other in measuringSame)
                {
                    // A vertical's side falls back to Left unless it is Left or Right; for
                    // example, Top becomes Left, so the reservation goes into
                    // _alreadyJoinedMap[Left][...].
                    PositionType PositionOnSide2 = other.Item2?.Measurement?.SimplifiedDimensionPositionOnSide ?? PositionType.Left;
                    if (PositionOnSide2 is not (PositionType.Right or PositionType.Left))
                    {
                        PositionOnSide2 = PositionType.Left;
                    }
                    var map = _alreadyJoinedMap[PositionOnSide2][PositionOnSide1];
                    // Reserving here also stops a second entry with the same UniqueId from being
                    // joined twice in the same pass.
                    if (!map.Contains(other.Item1.UniqueId))
                    {
                        map.Add(other.Item1.UniqueId);
                        joinWith.Add(other);
                        joinMaps[other] = map;
                    }
                }
                foreach (var ver in joinWith)
                {
                    var joinedCount = JoinedDimesions.Count;
                    JoinDimensionsByCorner(hor, ver);
                    // No pair was recorded, so the join failed or was skipped; releasing the
                    // reservation lets a later horizontal dimension try this vertical for the same
                    // corner.
                    if (JoinedDimesions.Count == joinedCount)
                    {
                        joinMaps[ver].Remove(ver.Item1.UniqueId);
                    }
                }
            }
            catch
            {


            }

        }
        /// <summary>
        /// Both dimension lines are projected onto the view plane and intersected. The intersection
        /// is then projected onto the element's four side planes, and the nearer of Left/Right and
        /// the nearer of Bottom/Top are chosen. Each chosen point is snapped to the nearer end of
        /// its own dimension, and a detail curve runs from that end to the intersection.
        /// </summary>
        private void JoinDimensionsByCorner(Tuple<Dimension, DimensionMeasure> hor, Tuple<Dimension, DimensionMeasure> ver)
        {
            try
            {
                var start1 = ProjectionUtils.PointProjectionOnPlane(_viewPlane, DimensionUtils.GetDimensionStartPoint(hor.Item1));
                var end1 = ProjectionUtils.PointProjectionOnPlane(_viewPlane, DimensionUtils.GetDimensionEndPoint(hor.Item1));
                var start2 = ProjectionUtils.PointProjectionOnPlane(_viewPlane, DimensionUtils.GetDimensionStartPoint(ver.Item1));
                var end2 = ProjectionUtils.PointProjectionOnPlane(_viewPlane, DimensionUtils.GetDimensionEndPoint(ver.Item1));
                var intersection = IntersectionUtils.LineLineIntersection(start1, end1, start2, end2);
                var leftSidePoint = ProjectionUtils.PointProjectionOnPlane(_elementSidePlanes.Left, intersection);
                var rightSidePoint = ProjectionUtils.PointProjectionOnPlane(_elementSidePlanes.Right, intersection);
                var bottomSidePoint = ProjectionUtils.PointProjectionOnPlane(_elementSidePlanes.Bottom, intersection);
                var topSidePoint = ProjectionUtils.PointProjectionOnPlane(_elementSidePlanes.Top, intersection);
                // onSeft is true when the Left plane is nearer; ontop is true when the Bottom
                // plane is nearer, and in that case the bottom point is used.
                bool onSeft = leftSidePoint.DistanceTo(intersection) < rightSidePoint.DistanceTo(intersection);
                bool ontop = bottomSidePoint.DistanceTo(intersection) < topSidePoint.DistanceTo(intersection);

                if (_settings.IsJoinCorners())
                {
                    var jointPointOnHorizontalSmartDimension = onSeft ? leftSidePoint : rightSidePoint;
                    var jointPointOnVerticalHorizontalDimension = ontop ? bottomSidePoint : topSidePoint;
                    // Example: if the point on the left plane lies closer to end1 than to start1,
                    // the horizontal corner line starts at end1 instead of at the plane point.
                    jointPointOnHorizontalSmartDimension = PointUtils.GetClossetPointTo(jointPointOnHorizontalSmartDimension, new XYZ[] { start1, end1 });
                    jointPointOnVerticalHorizontalDimension = PointUtils.GetClossetPointTo(jointPointOnVerticalHorizontalDimension, new XYZ[] { start2, end2 });

                    var horizontalCornerLine = _view.Document.Create.NewDetailCurve(_view, LineUtils.NewLineBound(jointPointOnHorizontalSmartDimension, intersection));
                    DetailCurve verticalCornerLine;
                    // If the second curve fails, the first is deleted and the exception is
                    // rethrown to the outer catch, so no half corner stays in the view and the
                    // pair is not recorded.
                    try
                    {
                        verticalCornerLine = _view.Document.Create.NewDetailCurve(_view, LineUtils.NewLineBound(jointPointOnVerticalHorizontalDimension, intersection));
                    }
                    catch
                    {
                        _view.Document.Delete(horizontalCornerLine.Id);
                        throw;
                    }

                    CreatedCorners.Add(horizontalCornerLine);
                    CreatedCorners.Add(verticalCornerLine);
                    _detailLineStyleSetter.SetDetailLineStyleIfNeeded(horizontalCornerLine, hor.Item1?.DimensionType?.Name);
                    _detailLineStyleSetter.SetDetailLineStyleIfNeeded(verticalCornerLine, ver.Item1?.DimensionType?.Name);
                    // The pair is recorded last, so JoinedDimesions grows only when both curves
                    // exist and styling did not throw.
                    JoinedDimesions.Add(new Tuple<ElementId, ElementId>(hor.Item1.Id, ver.Item1.Id));
                }
            }
            catch
            {


            }
        }
        /// <summary>
        /// True when both dimensions carry the same non-blank rule uid and, for grouped-element
        /// rules, their evaluated elements pass the rule's equality comparer. Also true when both
        /// are total measurements. Any exception, such as a null measurement, returns false.
        /// </summary>
        private bool IsMeasuringSameThings(Tuple<Dimension, DimensionMeasure> first, Tuple<Dimension, DimensionMeasure> second)
        {

            try
            {

                var isSameElem = first.Item2.Measurement.RuleUid == second.Item2.Measurement.RuleUid && !string.IsNullOrWhiteSpace(first.Item2.Measurement.RuleUid);
                if (isSameElem)
                {
                    // Both elements are resolved with the first dimension's rule category and
                    // group id; if either element or the comparer is null, the rule uid match
                    // alone decides.
                    if (first.Item2.Measurement.AppliesToGroupedElement && second.Item2.Measurement.AppliesToGroupedElement)
                    {
                        var element1 = TextNoteFormulaEvaluator.GetElementToEvaluate(first.Item1.GetElements(), first.Item2.Measurement.RuleCategory,
                                                                                first.Item2.Measurement.RuleGroupId, (el) => { return ElementGroupingByMeasureConfig.GetGroupId(el); });
                        var element2 = TextNoteFormulaEvaluator.GetElementToEvaluate(second.Item1.GetElements(), first.Item2.Measurement.RuleCategory,
                                                                                        first.Item2.Measurement.RuleGroupId, (el) => { return ElementGroupingByMeasureConfig.GetGroupId(el); });
                        var equality = first.Item2.Measurement.GroupElementEqualityComparer;
                        if (element1 != null && element2 != null && equality != null)
                        {
                            isSameElem = equality.Equals(element1, element2);
                        }
                    }
                }
                // Total measurements pair with each other even when their rules differ.
                if (!isSameElem)
                {
                    isSameElem = first.Item2.Measurement.IsTotalMeasurement && second.Item2.Measurement.IsTotalMeasurement;
                }
                return isSameElem;
            }
            catch
            {


            }

            return false;


        }

    }
}
