using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using GarveDex.Utilities;

namespace GarveDex.Revit.FramingDimensioning.BusinessLogic.Measure
{
    /// <summary>
    /// What one dimension measures: references, each at a point, in their order along the order direction, and the
    /// line the dimension lies on. The line runs along the order direction; moving it sets the side of the measured
    /// points it lies on. A reference at a place along the order direction that another one holds already is kept as
    /// a duplicate, not measured again.
    /// </summary>
    public abstract class MeasurementBase
    {
        private readonly List<KeyValuePair<XYZ, Reference>> _segments = new List<KeyValuePair<XYZ, Reference>>();
        private XYZ _linePoint;
        private Line _measureLine;
        private XYZ _firstNonProjected;
        private XYZ _lastNonProjected;

        protected MeasurementBase(XYZ orderDirection, XYZ direction)
        {
            OrderDirection = orderDirection.IsZeroLength() ? orderDirection : orderDirection.Normalize();
            Direction = direction;
        }

        /// <summary>The direction the measured points follow each other in: the direction of the dimension line.</summary>
        public XYZ OrderDirection { get; }

        /// <summary>The side the dimension line is moved to, away from what it measures.</summary>
        public XYZ Direction { get; set; }

        /// <summary>The measured points and their references, in order along the order direction.</summary>
        public IReadOnlyList<KeyValuePair<XYZ, Reference>> MeasureSegments => _segments;

        /// <summary>References at places that another reference measures already.</summary>
        public List<KeyValuePair<XYZ, Reference>> DuplicateReferences { get; } = new List<KeyValuePair<XYZ, Reference>>();

        public int TotalSegements => _segments.Count > 1 ? _segments.Count - 1 : 0;

        /// <summary>The reference measured at the place of the point.</summary>
        public Reference this[XYZ point] => _segments.FirstOrDefault(s => Position(s.Key).IsDoublesEqual(Position(point))).Value;

        /// <summary>The unbound line the dimension lies on: along the order direction, through the first point or where it was moved.</summary>
        public Line MeasureLine
        {
            get
            {
                if (_measureLine == null && (_linePoint ?? FirstMeasureNonProjected) is XYZ point)
                {
                    _measureLine = Line.CreateUnbound(point, OrderDirection);
                }
                return _measureLine;
            }
            set
            {
                _measureLine = value;
                _linePoint = value?.Origin;
            }
        }

        public XYZ FirstMeasureNonProjected
        {
            get => _firstNonProjected ?? (_segments.Count > 0 ? _segments[0].Key : null);
            set => _firstNonProjected = value;
        }

        public XYZ LastMeasureNonProjected
        {
            get => _lastNonProjected ?? (_segments.Count > 0 ? _segments[_segments.Count - 1].Key : null);
            set => _lastNonProjected = value;
        }

        /// <summary>The first measured point, on the dimension line.</summary>
        public XYZ FirstMeasure => Project(_segments.Count > 0 ? _segments[0].Key : null);

        /// <summary>The last measured point, on the dimension line.</summary>
        public XYZ LastMeasure => Project(_segments.Count > 0 ? _segments[_segments.Count - 1].Key : null);

        /// <summary>The middle of the dimension line between its first and last points.</summary>
        public XYZ Center => FirstMeasure == null ? null : (FirstMeasure + LastMeasure) / 2;

        /// <summary>Measures the reference at the point: in its place along the order direction, or as a duplicate where that place is measured.</summary>
        public void Add(XYZ point, Reference reference)
        {
            if (point == null || reference == null)
            {
                return;
            }
            double position = Position(point);
            int index = 0;
            while (index < _segments.Count && Position(_segments[index].Key) < position)
            {
                index++;
            }
            if (index < _segments.Count && Position(_segments[index].Key).IsDoublesEqual(position)
                || index > 0 && Position(_segments[index - 1].Key).IsDoublesEqual(position))
            {
                DuplicateReferences.Add(new KeyValuePair<XYZ, Reference>(point, reference));
                return;
            }
            _segments.Insert(index, new KeyValuePair<XYZ, Reference>(point, reference));
            if (_linePoint == null)
            {
                _measureLine = null;
            }
        }

        /// <summary>Puts the dimension line through the point.</summary>
        public void MoveTo(XYZ point)
        {
            if (point != null)
            {
                MeasureLine = Line.CreateUnbound(point, OrderDirection);
            }
        }

        /// <summary>Moves the dimension line by the vector.</summary>
        public void Move(XYZ vector)
        {
            if (MeasureLine != null && vector != null)
            {
                MoveTo(MeasureLine.Origin + vector);
            }
        }

        /// <summary>Keeps only the references closest to the start and the end.</summary>
        public void RemoveSegmentsOnlyMeasureTwoReferencesClosestToStartEnd()
        {
            if (_segments.Count > 2)
            {
                _segments.RemoveRange(1, _segments.Count - 2);
            }
        }

        private double Position(XYZ point) => point.DotProduct(OrderDirection);

        private XYZ Project(XYZ point)
        {
            Line line = MeasureLine;
            return point == null || line == null ? point : line.Origin + OrderDirection * (point - line.Origin).DotProduct(OrderDirection);
        }
    }
}
