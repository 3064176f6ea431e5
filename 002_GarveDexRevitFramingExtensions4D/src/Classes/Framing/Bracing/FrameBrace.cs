using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.Bracing.Brace;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Framing.Bracing
{
    /// <summary>
    /// A brace that the bracing commands placed on a frame (stored in its <see cref="BracingManager"/>): its segments
    /// (one for a continuous brace, one a bay for a brace cut by the studs), where it stands in the layer's depth, and
    /// the settings it was placed with.
    /// </summary>
    public class FrameBrace
    {
        public List<VerticalFrameSegment> Items { get; set; } = new List<VerticalFrameSegment>();

        public BracingInfo Settings { get; set; }

        public BraceAddPossiton Position { get; set; }

        /// <summary>One brace across the studs, which it cuts; else one a bay, which the studs cut.</summary>
        public bool Continuous { get; set; }

        /// <summary>The beams of the brace that the document holds.</summary>
        public List<FamilyInstance> GetAllBeams(Document doc) => Items.Where(x => x != null).SelectMany(x => x.GetAllBeams(doc)).ToList();
    }
}
