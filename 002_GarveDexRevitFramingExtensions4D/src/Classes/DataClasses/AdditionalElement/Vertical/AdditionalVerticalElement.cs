using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.AdditionalVerticalBlock;

namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical
{
    /// <summary>
    /// An element added to a frame that stands on a line of its own (an additional or support stud, a vertical block, a
    /// ridge stud, a member framed along a line), with the segment that holds its beam and the settings it was made with.
    /// </summary>
    public class AdditionalVerticalElement
    {
        public AdditionalElementType ElementType { get; set; }

        public VerticalFrameSegment CreatedSegment { get; set; }

        public AdditionalVerticalInfo Info { get; set; }

        /// <summary>The element it stands by (a support or ridge stud's stud, the line a member is framed along), by which the frame's update lays it again.</summary>
        public string StudUID { get; set; }

        /// <summary>Where it was placed along the frame (the picked point on its left-to-right vector); null where none was stored.</summary>
        public double? Along { get; set; }

        /// <summary>The end of its stud that a ridge stud runs to (0 or 1).</summary>
        public int End { get; set; }

        /// <summary>The block of a vertical block (its items stand side by side); null for any other element.</summary>
        public AdditionalVerticalBlockSettings Block { get; set; }
    }
}
