/*
 * Places dimension lines beside their elements by moving each measurement to a side point plus an
 * offset along a given direction. The offset length is snap distance × (base coefficient + step
 * coefficient × step) × view scale. For standard placement the step comes from a per-side counter
 * that lives as long as the sorter, so measurements sent to the same side point, in this call or a
 * later one, stack outward one step at a time. Side points come from an IMeasurementSideProvider,
 * and offset directions come from the caller's callback.
 */
using GarveDex.Common.ValueProviders.Interfaces;
using GarveDex.ElementUtils.DimensionsUtils;
using GarveDex.Geometry;
using GarveDex.Geometry.Comparers;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Measure.Enums;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Measure.MeasurementSort.SideProviders;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.DTOs;
using GarveDex.Revit.FramingDimensioning.Common.Converters;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;

namespace GarveDex.Revit.FramingDimensioning.BusinessLogic.Measure.MeasurementSort
{
    public class MeasurementSorter
    {
        /// <summary>
        /// _sideOffsets is keyed through this comparer, so side points it treats as equal share one
        /// counter.
        /// </summary>
        private IEqualityComparer<XYZ> _pointEqualityComparer;
        private IDictionary<XYZ, int> _sideOffsets;
        private double _baseOffsetCoef;
        private double _offsetCoef;
        private double _viewScale;

        public MeasurementSorter(double baseOffsetCoef, double offsetCoef, double viewScale)
            : this(baseOffsetCoef, offsetCoef, viewScale, new EmptyConverter<double>())
        {
        }

        /// <summary>
        /// All three numbers pass through the converter once, here; the shorter constructor
        /// supplies EmptyConverter&lt;double&gt;.
        /// </summary>
        public MeasurementSorter(
            double baseOffsetCoef, double offsetCoef, double viewScale, IValueProvider<double, double> converter)
        {
            _baseOffsetCoef = converter.Provide(baseOffsetCoef);
            _offsetCoef = converter.Provide(offsetCoef);
            _viewScale = converter.Provide(viewScale);
            _pointEqualityComparer = new PointEqualityComparer();
            _sideOffsets = new Dictionary<XYZ, int>(_pointEqualityComparer);
        }

        /// <summary>
        /// Offsets dimension lines to desired sides.
        /// </summary>
        public void MoveToSide(IEnumerable<Measurement> measurements, IMeasurementSideProvider sideProvider,
            Func<XYZ, Measurement, Offset> offsetDirectionProvider)
        {
            // With a snap distance of 0 every offset vector is zero, so each measurement lands
            // exactly on its side point.
            MoveToSide(measurements, 0d, sideProvider, offsetDirectionProvider);
        }

        /// <summary>
        /// Offsets dimension lines to desired sides.
        /// </summary>
        public void MoveToSide(IEnumerable<Measurement> measurements, double snapDist,
            IMeasurementSideProvider sideProvider, Func<XYZ, Measurement, Offset> offsetDirectionProvider)
        {
            bool increOffsetAfter = false;
            XYZ side = null;
            var groupedSides = new HashSet<XYZ>(_pointEqualityComparer);
            foreach (var measurement in measurements)
            {
                side = sideProvider.Provide(measurement);
                var offset = offsetDirectionProvider(side, measurement);
                int offsetCoef = 0;
                // Standard placement reads the current count for the side and then bumps it, so
                // the first measurement on a side gets step 0 and the next gets step 1.
                if (!offset.OffsetSeparately || measurement.MoveDimensionsAsStandard)
                {
                    _sideOffsets.TryGetValue(side, out offsetCoef);

                    if (measurement.AppliesToGroupedElement)
                    {
                        // Aligned grouped measurements read the count without bumping it, so all
                        // of them on one side share the same step.
                        if (measurement.SplitSettings?.AlignGrouped ?? false)
                        {
                            increOffsetAfter = true;
                            groupedSides.Add(side);
                        }
                        else
                        {
                            _sideOffsets[side] = offsetCoef + 1;
                        }
                    }
                    else
                    {
                        _sideOffsets[side] = offsetCoef + 1;
                    }
                }
                else if (measurement.MoveToSideManager != null)
                {
                    // A side manager supplies its own step, and the shared counters are left
                    // untouched.
                    offsetCoef = measurement.MoveToSideManager.GetOffset(measurement);
                }
                else if (measurement.Tag == "DiagonalTotalInTab")
                {
                    // Для текущей диагонали не делать смещение
                    continue;
                }

                // Measurements reaching here through no branch keep step 0 and get only the base
                // offset. Example: base 1, step coefficient 2, step 3, snap 0.5 and scale 1 give
                // 0.5 × (1 + 2×3) = 3.5 times the direction.
                XYZ offsetVector = GetOffsetVector(offset.Direction, snapDist, offsetCoef);
                measurement.MoveTo(side + offsetVector);
            }

            // This runs after the loop so every aligned grouped measurement on a side used the
            // same step; each such side then advances once.
            if (increOffsetAfter)
            {
                foreach (var groupedSide in groupedSides)
                {
                    _sideOffsets.TryGetValue(groupedSide, out var offsetCoef);
                    _sideOffsets[groupedSide] = offsetCoef + 1;
                }
            }
        }

        public void OffsetDimension(Measurement measurement, double snapDist, double times)
        {
            // This overload uses the measurement's own Direction, which
            // StandardMeasurementSortRule sets to point from the total's center toward the
            // measurement.
            OffsetDimension(measurement, measurement.Direction, snapDist, times);
        }

        public void OffsetDimension(Measurement measurement, XYZ direction, double snapDist, double times)
        {
            measurement.Move(GetOffsetVector(direction, snapDist, times));
        }

        /// <summary>
        /// Each distinct Direction gets its own counter starting at 0. The post-increment gives the
        /// first measurement in a direction only the base offset and each later one a further step.
        /// snapDist stays 0, and so the offset stays zero, unless the Do callback runs.
        /// </summary>
        private void OffsetDimensions(IEnumerable<DimensionMeasure> measurements)
        {
            var offsetCoefsByPoints = new Dictionary<XYZ, int>(_pointEqualityComparer);
            foreach (var measure in measurements)
            {
                if (!offsetCoefsByPoints.ContainsKey(measure.Measurement.Direction))
                {
                    offsetCoefsByPoints.Add(measure.Measurement.Direction, 0);
                }

                var snapDist = 0d;
                measure.DimensionType.Do(d => { snapDist = d.GetSnapDistance(); });

                OffsetDimension(measure.Measurement, snapDist, offsetCoefsByPoints[measure.Measurement.Direction]++);
            }
        }

        private XYZ GetOffsetVector(XYZ direction, double snapDist, double times)
        {
            var offsetCoef = _baseOffsetCoef + _offsetCoef * times;
            return direction * snapDist * offsetCoef * _viewScale;
        }
    }
}
