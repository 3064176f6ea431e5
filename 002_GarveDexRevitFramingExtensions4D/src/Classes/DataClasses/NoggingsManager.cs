using System.Collections.Generic;
using System.Linq;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Profile;

namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses
{
    /// <summary>A nogging line of the frame, between its studs.</summary>
    public class HorizontalFrameSegment : ProfileSegment
    {
    }

    /// <summary>The noggings of one row of the frame (stored with the frame).</summary>
    public class NoggingsManager
    {
        public List<HorizontalFrameSegment> Noggings { get; set; } = new List<HorizontalFrameSegment>();

        public HorizontalFrameSegment FindNoggingByBeamUid(string beamUid) =>
            Noggings?.FirstOrDefault(x => x?.ProfileCurve?.IsBeamPresent(beamUid) == true);
    }

    /// <summary>The frame's nogging managers of one kind (long, vertical, cut opening noggings).</summary>
    public class NoggingManagers
    {
        public List<NoggingsManager> Managers { get; set; } = new List<NoggingsManager>();
    }
}
