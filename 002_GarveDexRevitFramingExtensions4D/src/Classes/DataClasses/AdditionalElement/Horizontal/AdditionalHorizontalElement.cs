using System.Collections.Generic;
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

        /// <summary>The unique ids of the two studs whose bay the element's rows span (where the frame made it from its settings).</summary>
        public List<string> StudUIDs { get; set; }
    }
}
