using System.Collections.Generic;

namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Header
{
    /// <summary>
    /// The framing above (header) or below (sill) an opening, with the cripples that run up to a ridge of its
    /// top profile.
    /// </summary>
    public class HeaderFrame
    {
        /// <summary>The header's or sill's line across the opening, with its beams.</summary>
        public Classes.Profile.ProfileCurve ProfileCurve { get; set; }

        public TopRidgeCrippleManager TopCripleRidges { get; set; }
    }

    /// <summary>The cripple studs of an opening, above its header or below its sill.</summary>
    public class CrippleStudManager : StudManager
    {
    }

    /// <summary>The cripples of a header or sill that run up to a ridge of the frame's top profile.</summary>
    public class TopRidgeCrippleManager
    {
        public List<VerticalFrameSegment> CrippleRidges { get; set; } = new List<VerticalFrameSegment>();
    }
}
