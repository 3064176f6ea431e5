namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses
{
    public partial class TotalFrame
    {
        /// <summary>
        /// The end segment that holds the stud, and its index among the frame's end segments; null and -1 when no
        /// end segment holds it.
        /// </summary>
        public EndFrameSegment FindEndSegmentByStud(string studUid, out int endSegmentIndex)
        {
            endSegmentIndex = SideSegments?.FindIndex(x => x != null && x.IsBeamPresent(studUid)) ?? -1;
            return endSegmentIndex < 0 ? null : SideSegments[endSegmentIndex];
        }
    }
}
