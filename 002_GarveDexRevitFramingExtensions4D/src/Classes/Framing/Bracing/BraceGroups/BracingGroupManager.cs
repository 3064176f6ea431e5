using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Framing.Bracing.BraceGroups
{
    /// <summary>The frame's brace groups (stored with the frame under the layer's BracingGroupManager key).</summary>
    public class BracingGroupManager
    {
        public List<BraceGroup> Groups { get; set; } = new List<BraceGroup>();

        /// <summary>The settings that new brace groups of the frame take.</summary>
        public BraceGroupSettings Settings { get; set; }
    }

    /// <summary>A brace group placed between studs: the segments of its braces, one a bay between two studs.</summary>
    public class BraceGroup
    {
        public List<DataClasses.VerticalFrameSegment> Items { get; set; } = new List<DataClasses.VerticalFrameSegment>();

        /// <summary>The settings the group was placed with.</summary>
        public BraceGroupSettings Settings { get; set; }

        /// <summary>The beams of the group's braces (and bridging noggings) that the document holds.</summary>
        public List<FamilyInstance> GetAllBeams(Document doc)
        {
            return Items.Where(x => x != null).SelectMany(x => x.GetAllBeams(doc)).ToList();
        }
    }
}
