using System.Collections.Generic;
using Autodesk.Revit.DB;
using GarveDex.Revit.FramingExtensions4D.Frame;

namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses
{
    /// <summary>
    ///     Class encapsulates frame group's properties
    /// </summary>
    public class VerticalFrameSegmentGroup
    {
        /// <summary>
        /// The parameterless constructor leaves Segments null, which GetAllBeams treats as empty.
        /// Side, Number and DG are plain stored values.
        /// </summary>
        private FrameSide _side;
        private int _number;
        private double _DG;
        private List<VerticalFrameSegment> _segments;
       
        /// <summary>
        ///     Initializes a new instance of the <see cref="VerticalFrameSegmentGroup" /> class.
        /// </summary>
        public VerticalFrameSegmentGroup()
        {
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="VerticalFrameSegmentGroup" /> class.
        /// </summary>
        /// <param name="side">The side.</param>
        /// <param name="number">The number.</param>
        public VerticalFrameSegmentGroup(FrameSide side, int number)
        {
            _side = side;
            _number = number;
            _segments = new List<VerticalFrameSegment>();
        }

        /// <summary>
        ///     Gets or sets the side.
        /// </summary>
        /// <value>
        ///     The side.
        /// </value>
        public FrameSide Side
        {
            get { return _side; }
            set { _side = value; }
        }

        /// <summary>
        ///     Gets or sets the number.
        /// </summary>
        /// <value>
        ///     The number.
        /// </value>
        public int Number
        {
            get { return _number; }
            set { _number = value; }
        }


        /// <summary>
        ///     Gets or sets the segments.
        /// </summary>
        /// <value>
        ///     The segments.
        /// </value>
        public List<VerticalFrameSegment> Segments
        {
            get { return _segments; }
            set { _segments = value; }
        }

        /// <summary>
        ///     Gets or sets the digits group.
        /// </summary>
        /// <value>
        ///     The digits group.
        /// </value>
        public double DG
        {
            get { return _DG; }
            set { _DG = value; }
        }

        /// <summary>
        ///     Gets all beams.
        /// </summary>
        /// <param name="doc">The document.</param>
        /// <returns></returns>
        public List<FamilyInstance> GetAllBeams(Document doc)
        {
            var allBeams = new List<FamilyInstance>();

            // Null segments are skipped. An exception mid-loop returns the beams gathered so far
            // instead of throwing, so the result may be partial but is never null.
            try
            {
                if (Segments != null)
                {
                    foreach (var segment in Segments)
                    {
                        if (segment != null)
                        {
                            allBeams.AddRange(segment.GetAllBeams(doc));
                        }
                    }
                }
            }
            catch
            {
            }

            return allBeams;
        }
    }
}
