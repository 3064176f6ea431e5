using System.Collections.Generic;

namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses
{
    /// <summary>
    /// Studs that one manager of the frame places (the frame's middle studs, the cripples of an opening), stored
    /// with the frame and found by their beams.
    /// </summary>
    public class StudManager
    {
        public List<VerticalFrameSegment> Studs { get; set; } = new List<VerticalFrameSegment>();
    }
}
