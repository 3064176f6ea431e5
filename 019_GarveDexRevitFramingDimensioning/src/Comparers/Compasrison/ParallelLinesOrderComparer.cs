/*
 * Orders Revit lines by comparing one chosen endpoint of each along a direction. The constructor
 * normalizes the direction and builds the point comparer once, and Compare passes that comparer
 * the two selected endpoints.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using GarveDex.Geometry;
using GarveDex.Geometry.Comparers;

namespace GarveDex.Revit.FramingDimensioning.BusinessLogic.Comparers.Compasrison
{
    internal class ParallelLinesOrderComparer : IComparer<Line>
    {
        private int _compareEnd;

        private IComparer<XYZ> _pointOrderComparer;

        /// <summary>
        /// Defaults to comparing end 1.
        /// </summary>
        public ParallelLinesOrderComparer(XYZ direction)
            : this(direction, 1)
        {
        }

        public ParallelLinesOrderComparer(XYZ direction, int compareEnd)
        {
            // Normalized because the point comparer tests for an exact match with this direction;
            // for example (2,0,0) becomes (1,0,0).
            Direction = direction.Normalize();
            CompareEnd = compareEnd;
            _pointOrderComparer = new PointOrderComparer(Direction);
        }

        public XYZ Direction { get; private set; }

        public int CompareEnd
        {
            get { return _compareEnd; }
            set
            {
                // Line.GetEndPoint accepts only index 0 or 1, so any other value throws here
                // before it is stored.
                if (value != 0 && value != 1)
                {
                    throw new ArgumentException("Only line end 0 or 1 can be compared with direction","compareEnd");
                }

                _compareEnd = value;
            }
        }

        public int Compare(Line x, Line y)
        {
            return _pointOrderComparer.Compare(x.GetEndPoint(_compareEnd), y.GetEndPoint(_compareEnd));
        }
    }
}
