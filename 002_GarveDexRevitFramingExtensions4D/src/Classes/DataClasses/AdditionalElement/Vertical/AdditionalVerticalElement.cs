namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical
{
    /// <summary>
    /// An element added to a frame that stands on a line of its own (an additional or support stud, a ridge stud, a
    /// member framed along a line), with the segment that holds its beam and the settings it was made with.
    /// </summary>
    public class AdditionalVerticalElement
    {
        public AdditionalElementType ElementType { get; set; }

        public VerticalFrameSegment CreatedSegment { get; set; }

        public AdditionalVerticalInfo Info { get; set; }
    }
}
