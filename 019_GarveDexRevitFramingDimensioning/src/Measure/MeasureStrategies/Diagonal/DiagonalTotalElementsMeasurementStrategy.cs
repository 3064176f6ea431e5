/*
 * Builds total diagonal dimensions for framing elements. Every reference point of all given
 * elements is gathered into one list. For each requested diagonal, a full measurement over those
 * points is reduced to a two-point total running from its first measure to its last. The mode in
 * the measurement details picks one or both diagonals, and the second diagonal repeats the same
 * construction with the view's up vector negated. Each total carries a tag the sorter recognises,
 * and diagonals that fail to build are dropped as nulls.
 */
using GarveDex.CollectionExtensions;
using GarveDex.Geometry.Extensions;
using GarveDex.Geometry;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Base;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;

namespace GarveDex.Revit.FramingDimensioning.BusinessLogic.Measure.MeasureStrategies.Diagonal
{
    public class DiagonalTotalElementsMeasurementStrategy : IMeasurementStrategy
    {
        private readonly MeasurementDetailsBase _measurementDetails;
        /// <summary>
        /// Right and up directions of the view; the diagonals and the normal passed as upDir are
        /// derived from these two.
        /// </summary>
        private readonly XYZ _horizontalDirectionByView;
        private readonly XYZ _verticalDirectionByView;

        public DiagonalTotalElementsMeasurementStrategy(
            MeasurementDetailsBase measurementDetails,
            XYZ horizontalDirectionByView, XYZ upByView)
        {
            _horizontalDirectionByView = horizontalDirectionByView;
            _verticalDirectionByView = upByView;
            _measurementDetails = measurementDetails;
        }

        /// <summary>
        /// Returns zero, one or two totals. Mode Both adds both, TopToBottom adds only the
        /// negated-up one, and a mode whose underlying value is zero adds only the first. Any
        /// exception stops the work and returns whatever was already added.
        /// </summary>
        public IList<Measurement> Measure(IEnumerable<ElementMeasureBase> measurables)
        {
            var measures = new List<Measurement>();
            try
            {
                // The same flattened list of point and reference pairs feeds every diagonal, so
                // each total spans the same set of points.
                var all = measurables
                    .SelectMany(x => { return x.GetAllReferences().ToList(); })
                    .ToList();
                // For perpendicular inputs this cross product is normal to both view directions;
                // it is passed as upDir and becomes the normal of the projection plane in
                // GetDiagonalTotalMeasurement.
                var diagonalFromTopToRight = _horizontalDirectionByView
                    .CrossProduct(_verticalDirectionByView).Normalize();
                var vectorToDiagonal = _horizontalDirectionByView.GetVectorBetweenVectors(
                    _verticalDirectionByView);
                if (_measurementDetails.TotalDiagonalDimensionMode
                        == TotalDiagonalDimensionMode.Both 
                    || _measurementDetails.TotalDiagonalDimensionMode is 0)
                {
                    measures.Add(GetDiagonalTotalMeasurement(vectorToDiagonal, diagonalFromTopToRight, all));
                }

                if (_measurementDetails.TotalDiagonalDimensionMode == TotalDiagonalDimensionMode.TopToBottom 
                    || _measurementDetails.TotalDiagonalDimensionMode == TotalDiagonalDimensionMode.Both)
                {
                    // Negating up flips the second view direction, which reverses the cross
                    // product and changes the vector produced by GetVectorBetweenVectors.
                    var negatedUpVector = _verticalDirectionByView.Negate();
                    diagonalFromTopToRight = _horizontalDirectionByView
                        .CrossProduct(negatedUpVector).Normalize();
                    vectorToDiagonal = _horizontalDirectionByView
                        .GetVectorBetweenVectors(negatedUpVector);
                    measures.Add(GetDiagonalTotalMeasurement(vectorToDiagonal, diagonalFromTopToRight, all));
                }
                // GetDiagonalTotalMeasurement returns null when it fails, so removing nulls keeps
                // callers from receiving empty entries.
                measures.RemoveAll(x => x == null);
            }
            catch
            {
            }
            
            return measures;
        }

        /// <summary>
        /// The first Measurement argument is read back as OrderDirection and the second as
        /// Direction, so points are ordered along diagonalDirection and offset along its cross
        /// product with upDir.
        /// </summary>
        private static Measurement GetDiagonalTotalMeasurement(XYZ diagonalDirection, XYZ upDir, List<KeyValuePair<XYZ, Reference>> all)
        {
            try
            {
                var measurement = new Measurement(diagonalDirection, diagonalDirection.CrossProduct(upDir).Normalize());
                all.ForEachExt(x => measurement.Add(x.Key, x.Value));
                var measurementTotal = new Measurement(measurement.OrderDirection, measurement.Direction);
                // Only the extreme points and their references are copied, so the total covers the
                // whole set in one segment.
                measurementTotal.Add(measurement.FirstMeasure, measurement[measurement.FirstMeasure]);
                measurementTotal.Add(measurement.LastMeasure, measurement[measurement.LastMeasure]);
                // The last unprojected point is moved onto the plane through the first one with
                // normal upDir, so the measure line built next lies in that plane even when the
                // two points differ along upDir.
                measurement.LastMeasureNonProjected = 
                                ProjectionUtils.PointProjectionOnPlane(
                            PlaneUtils.NewPlane(upDir, measurement.FirstMeasureNonProjected), 
                        measurement.LastMeasureNonProjected);
                measurementTotal.MeasureLine = measurement.FirstMeasureNonProjected.NewLineUnbound(
                    measurement.FirstMeasureNonProjected.GetVector(measurement.LastMeasureNonProjected));
                // MeasurementSorter matches this tag and skips moving the measurement when neither
                // standard offsetting nor a side manager applies.
                measurementTotal.Tag = "DiagonalTotalInTab";
                measurementTotal.SimplifiedDimensionPositionOnSide = GarveDex.WorkshopDrawings.TextNote.PositionType.BottomRight;
                return measurementTotal;
            }
            catch 
            {
                //ignored
            }
            return null;
        }
    }
}
