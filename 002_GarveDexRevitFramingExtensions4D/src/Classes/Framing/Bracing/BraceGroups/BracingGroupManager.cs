using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Framing.Bracing.BraceGroups
{
    /// <summary>The frame's brace groups (stored with the frame under the layer's BracingGroupManager key).</summary>
    public class BracingGroupManager
    {
        /// <summary>The settings that new brace groups of the frame are made with.</summary>
        public BraceGroupSettings Settings { get; set; }

        public List<BraceGroup> Groups { get; set; } = new List<BraceGroup>();
    }

    /// <summary>A brace group placed between studs: the segments of its braces, one a bay between two studs.</summary>
    public class BraceGroup
    {
        /// <summary>The settings the group was made with: the types of its braces and bridging noggings.</summary>
        public BraceGroupSettings Settings { get; set; }

        public List<DataClasses.VerticalFrameSegment> Items { get; set; } = new List<DataClasses.VerticalFrameSegment>();

        /// <summary>The beams of the group's braces (and bridging noggings) that the document holds.</summary>
        public List<FamilyInstance> GetAllBeams(Document doc)
        {
            return Items.Where(x => x != null).SelectMany(x => x.GetAllBeams(doc)).ToList();
        }
    }
}
