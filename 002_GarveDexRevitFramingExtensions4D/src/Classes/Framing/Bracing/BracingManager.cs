using System.Collections.Generic;
using System.Linq;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Framing.Bracing
{
    /// <summary>
    /// The frame's bracing (stored with the frame under the layer's BracingManager key): the settings of its bracing
    /// and of its corner bracing, and the braces placed with them.
    /// </summary>
    public class BracingManager
    {
        public BracingInfo BracingSettings { get; set; }

        public BracingInfo CornerBracingSettings { get; set; }

        /// <summary>The braces placed on the frame between its studs and at its ends.</summary>
        public List<FrameBrace> Braces { get; set; } = new List<FrameBrace>();

        /// <summary>The placed brace whose beams include the beam; null where none does.</summary>
        public FrameBrace FindBraceByBeamUid(string beamUid) =>
            Braces?.FirstOrDefault(x => x?.Items?.Any(s => s != null && s.IsBeamPresent(beamUid)) == true);
    }
}
