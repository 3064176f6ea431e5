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

        /// <summary>The block of a vertical block (its items stand side by side); null for any other element.</summary>
        public AdditionalVerticalBlockSettings Block { get; set; }
    }
}
