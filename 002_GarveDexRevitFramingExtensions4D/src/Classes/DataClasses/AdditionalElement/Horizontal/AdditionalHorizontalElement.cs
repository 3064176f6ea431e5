using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Profile;

namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Horizontal
{
    /// <summary>
    /// A horizontal element added to a frame (such as a pad), with the segment created for it.
    /// </summary>
    public class AdditionalHorizontalElement
    {
        public ProfileSegment CreatedSegment { get; set; }

        /// <summary>The settings and block of frame elements that the element is made from.</summary>
        public AdditionalElementCreateData CreateData { get; set; }
    }
}
