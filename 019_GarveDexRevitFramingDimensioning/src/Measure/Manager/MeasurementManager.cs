using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using GarveDex.ElementUtils.DimensionsUtils;
using GarveDex.Geometry.Comparers;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Comparers.Equality;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Measure.MeasurementSort;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Measure.MeasurementSort.SideProviders;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.DTOs;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Enumerations;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using GarveDex.Utilities;
using GarveDex.WorkshopDrawings.Model;

namespace GarveDex.Revit.FramingDimensioning.BusinessLogic.Measure.Manager
{
    /// <summary>
    /// The measurements of one dimensioning of a view: it keeps them and the totals of the measured elements, moves
    /// them to the sides of what they measure (one offset farther for each one already there), joins them to the
    /// totals and gives the overall totals and the bounds of what is measured.
    /// </summary>
    public class MeasurementManager
    {
        public readonly XYZ _horizontalDirection;
        public readonly XYZ _verticalDirection;
        /// <summary>The direction the view looks from, across both the others.</summary>
        public readonly XYZ _upDirection;

        private readonly MeasurementSorter _sorter;
        private readonly List<Measurement> _measurements = new List<Measurement>();
        private readonly List<Measurement> _totals = new List<Measurement>();
        private readonly IEqualityComparer<XYZ> _parallel = new ParallelVectorEqualityComparer(new PointEqualityComparer());

        public MeasurementManager(XYZ horizontalDirection, XYZ verticalDirection, MeasurementSorter sorter, View view)
        {
            _horizontalDirection = horizontalDirection;
            _verticalDirection = verticalDirection;
            _upDirection = horizontalDirection.CrossProduct(verticalDirection);
            _sorter = sorter;
        }

        public IEnumerable<Measurement> AllMeasurements => _measurements;

        public IEnumerable<Measurement> UniqueMeasurements => FilterUniqueMeasurements(_measurements);

        public void Add(Measurement measurement)
        {
            if (measurement != null)
            {
                _measurements.Add(measurement);
            }
        }

        public void AddRange(IEnumerable<Measurement> measurements) => measurements.ToList().ForEach(Add);

        /// <summary>Keeps the total of a measured element: the overall totals and the joins to totals take its ends.</summary>
        public void AddTotal(Measurement total)
        {
            if (total != null)
            {
                _totals.Add(total);
            }
        }

        /// <summary>The measurements less those that measure the same places along the same direction as one before them.</summary>
        public IEnumerable<Measurement> FilterUniqueMeasurements(IEnumerable<Measurement> measurements)
        {
            var unique = new List<Measurement>();
            foreach (var measurement in measurements)
            {
                if (!unique.Any(u => _parallel.Equals(u.OrderDirection, measurement.OrderDirection) && Positions(u).SequenceEqual(Positions(measurement))))
                {
                    unique.Add(measurement);
                }
            }
            return unique;
        }

        public void MoveToSide(Measurement measurement, HorizontalDirection verticalDimensionsSide, VerticalDirection horizontalDimensionsSide)
        {
            MoveToSides(new[] { measurement }, null, verticalDimensionsSide, horizontalDimensionsSide);
        }

        /// <summary>
        /// Moves measurements along the view's right direction to the bottom or top of what is measured, those along its
        /// up direction to the left or right; by measure, to the side of the measured object itself.
        /// </summary>
        public void MoveToSides(IEnumerable<Measurement> measurements, DimensionType dimensionType, HorizontalDirection verticalDimensionsSide, VerticalDirection horizontalDimensionsSide)
        {
            double snapDist = dimensionType?.GetSnapDistance() ?? 0;
            var list = measurements.Where(m => m != null && !m.IsSlopedStrFraming()).ToList();
            var horizontal = list.Where(m => _parallel.Equals(m.OrderDirection, _horizontalDirection)).ToList();
            var vertical = list.Where(m => _parallel.Equals(m.OrderDirection, _verticalDirection)).ToList();
            bool bottom = (horizontalDimensionsSide & (VerticalDirection.Bottom | VerticalDirection.BottomByMeasure)) != 0;
            bool left = (verticalDimensionsSide & (HorizontalDirection.Left | HorizontalDirection.LeftByMeasure)) != 0;
            XYZ down = bottom ? -_verticalDirection : _verticalDirection;
            XYZ outside = left ? -_horizontalDirection : _horizontalDirection;
            IMeasurementSideProvider horizontalSide = horizontalDimensionsSide.HasFlag(VerticalDirection.BottomByMeasure) ? new SideProviderByMeasurmentBottom()
                : horizontalDimensionsSide.HasFlag(VerticalDirection.TopByMeasure) ? new SideProviderByMeasurmentTop()
                : (IMeasurementSideProvider)new StandardSideProvider(Extreme(down));
            IMeasurementSideProvider verticalSide = verticalDimensionsSide.HasFlag(HorizontalDirection.LeftByMeasure) ? new SideProviderByMeasurmentLeft()
                : verticalDimensionsSide.HasFlag(HorizontalDirection.RightByMeasure) ? new SideProviderByMeasurmentRight()
                : (IMeasurementSideProvider)new StandardSideProvider(Extreme(outside));
            _sorter.MoveToSide(horizontal, snapDist, horizontalSide, (side, m) => new Offset(down, m.MoveToSideManager != null));
            _sorter.MoveToSide(vertical, snapDist, verticalSide, (side, m) => new Offset(outside, m.MoveToSideManager != null));
        }

        /// <summary>Moves the diagonal measurements one offset away from what they measure.</summary>
        public void OffsetDiagonal(double snapDist)
        {
            _measurements.Where(m => !_parallel.Equals(m.OrderDirection, _horizontalDirection) && !_parallel.Equals(m.OrderDirection, _verticalDirection))
                .ToList().ForEach(m => _sorter.OffsetDimension(m, snapDist, 1));
        }

        /// <summary>Gives each measurement the ends of the totals of its direction, as its total mode asks.</summary>
        public void JoinAllToTotals()
        {
            foreach (var measurement in _measurements.Where(m => !m.IsTotalMeasurement && m.TotalSegements > 0))
            {
                var total = GetTotal(measurement.OrderDirection, measurement.Direction);
                if (total == null)
                {
                    continue;
                }
                AddTotalMeasurementMode mode = measurement.AddTotalMeasurementsMode;
                if (mode == AddTotalMeasurementMode.FirstAndLast || mode == AddTotalMeasurementMode.First)
                {
                    measurement.Add(total.MeasureSegments.First().Key, total.MeasureSegments.First().Value);
                }
                if (mode == AddTotalMeasurementMode.FirstAndLast || mode == AddTotalMeasurementMode.Last)
                {
                    measurement.Add(total.MeasureSegments.Last().Key, total.MeasureSegments.Last().Value);
                }
            }
        }

        /// <summary>The overall horizontal total: the first and last references of the totals along the view's right direction, or null.</summary>
        public Measurement GetHorizontalTotal() => GetTotal(_horizontalDirection, _verticalDirection);

        public Measurement GetVerticalTotal() => GetTotal(_verticalDirection, _horizontalDirection);

        /// <summary>The four planes around everything measured.</summary>
        public FourBoundingPlanes GetBoundOfMesurement()
        {
            return FourBoundingPlanes.GetFourBoundingPlanes(_verticalDirection, _horizontalDirection, Points(_measurements.Concat(_totals)).ToList());
        }

        /// <summary>The four planes around what is measured and the lines of the dimensions made of it.</summary>
        public FourBoundingPlanes GeBoundsOfDimensions(FourBoundingPlanes measurementBound, List<Tuple<Dimension, DimensionMeasure>> dimensions, View view)
        {
            var points = new List<XYZ> { measurementBound.Top.Origin, measurementBound.Bottom.Origin, measurementBound.Left.Origin, measurementBound.Right.Origin };
            points.AddRange(dimensions.SelectMany(d => new[] { d.Item2.Measurement.FirstMeasure, d.Item2.Measurement.LastMeasure }).Where(p => p != null));
            return FourBoundingPlanes.GetFourBoundingPlanes(view.UpDirection, view.RightDirection, points);
        }

        private Measurement GetTotal(XYZ orderDirection, XYZ direction)
        {
            var sources = _totals.Any(t => _parallel.Equals(t.OrderDirection, orderDirection)) ? _totals : _measurements;
            var all = new Measurement(orderDirection, direction);
            foreach (var segment in sources.Where(m => _parallel.Equals(m.OrderDirection, orderDirection)).SelectMany(m => m.MeasureSegments))
            {
                all.Add(segment.Key, segment.Value);
            }
            if (all.TotalSegements == 0)
            {
                return null;
            }
            var total = new Measurement(orderDirection, direction);
            total.Add(all.MeasureSegments.First().Key, all.MeasureSegments.First().Value);
            total.Add(all.MeasureSegments.Last().Key, all.MeasureSegments.Last().Value);
            return total;
        }

        /// <summary>The point farthest along the direction of all that is measured, or the origin where nothing is.</summary>
        private XYZ Extreme(XYZ direction) => Points(_measurements.Concat(_totals)).OrderByDescending(p => p.DotProduct(direction)).FirstOrDefault() ?? XYZ.Zero;

        private static IEnumerable<XYZ> Points(IEnumerable<Measurement> measurements) => measurements.SelectMany(m => m.MeasureSegments.Select(s => s.Key));

        private static IEnumerable<double> Positions(Measurement measurement) =>
            measurement.MeasureSegments.Select(s => Math.Round(s.Key.DotProduct(measurement.OrderDirection), 6));
    }
}
