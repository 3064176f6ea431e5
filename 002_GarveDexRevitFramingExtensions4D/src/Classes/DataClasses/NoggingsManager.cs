using System.Collections.Generic;
using System.Linq;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using GarveDex.Revit.FramingExtensions4D.Classes.Split;
using GarveDex.Revit.FramingExtensions4D.Classes;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using GarveDex.Wpf.Extensions.EventsHandlers.WeakAction;

namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses
{
    /// <summary>A nogging line of the frame, between its studs.</summary>
    public class HorizontalFrameSegment : ProfileSegment
    {
        public SegmentSplits Splits { get; set; } = new SegmentSplits();
    }

    /// <summary>The noggings of one row of the frame (stored with the frame).</summary>
    public class NoggingsManager
    {
        public List<HorizontalFrameSegment> Noggings { get; set; } = new List<HorizontalFrameSegment>();

        /// <summary>The nogging configuration that placed the row.</summary>
        public NoggingSettings Settings { get; set; } = new NoggingSettings();

        public HorizontalFrameSegment FindNoggingByBeamUid(string beamUid) =>
            Noggings?.FirstOrDefault(x => x?.ProfileCurve?.IsBeamPresent(beamUid) == true);

        /// <summary>Tells whether a beam (by unique id) is a nogging of this row.</summary>
        public WeakFunc<string, bool> GetBeamExistInFramePredicate() =>
            new WeakFunc<string, bool>(uid => FindNoggingByBeamUid(uid) != null, true);

        /// <summary>
        /// Removes the splits of the nogging at <paramref name="noggingIndex"/> made on its plate
        /// <paramref name="noggingNumber"/>; true where any was removed. The list is replaced, so a caller that
        /// goes through the old one may go on.
        /// </summary>
        public bool RemoveSplits(int noggingIndex, int noggingNumber)
        {
            var splits = Noggings != null && noggingIndex >= 0 && noggingIndex < Noggings.Count ? Noggings[noggingIndex]?.Splits : null;
            if (splits?.Splits == null)
                return false;
            var kept = splits.Splits.Where(x => x.GetSettingInt(SettingsConstants.NoggingNumber) != noggingNumber).ToList();
            var removed = kept.Count < splits.Splits.Count;
            splits.Splits = kept;
            return removed;
        }
    }

    /// <summary>The frame's nogging managers of one kind (long, vertical, cut opening noggings).</summary>
    public class NoggingManagers
    {
        public List<NoggingsManager> Managers { get; set; } = new List<NoggingsManager>();
    }
}
