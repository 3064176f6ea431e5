/*
 * Checks that FrameSplits.RemovePlateSplits removes only the top/bottom plate splits of the
 * requested side and plate number, and reports whether it removed any.
 */
using GarveDex.Revit.FramingExtensions4D.Classes;
using GarveDex.Revit.FramingExtensions4D.Classes.Split;
using Xunit;

namespace GarveDex.Tests.Framing.Engine;

public class FrameSplitsTests
{
    /// <summary>
    /// Builds a split whose Settings hold the side key set to true and the plate number; the reason
    /// defaults to a plate split.
    /// </summary>
    private static SegmentSplitInfo PlateSplit(string side, int plateNumber, SplitReasons reason = SplitReasons.TopBottomPlateSplit)
    {
        var split = new SegmentSplitInfo { SplitReason = reason };
        split.Settings.Add(side, true);
        split.Settings.Add(SettingsConstants.PlateNumber, plateNumber);
        return split;
    }

    [Fact]
    public void RemovingPlateSplitsTakesOnlyThePlateSplitsOfThatSideAndNumber()
    {
        var topOfPlate1 = PlateSplit(SettingsConstants.SplitTop, 1);
        var topOfPlate2 = PlateSplit(SettingsConstants.SplitTop, 2);
        var bottomOfPlate1 = PlateSplit(SettingsConstants.SplitBottom, 1);
        // Same side and number as topOfPlate1 but another reason, so it must survive.
        var otherReason = PlateSplit(SettingsConstants.SplitTop, 1, SplitReasons.None);
        var splits = new FrameSplits { Splits = { topOfPlate1, topOfPlate2, bottomOfPlate1, otherReason } };

        Assert.True(splits.RemovePlateSplits(true, 1));

        // Passing true removes only the top split of plate 1, and the rest keep their order. A
        // second call finds nothing and returns false.
        Assert.Equal(new[] { topOfPlate2, bottomOfPlate1, otherReason }, splits.Splits);
        Assert.False(splits.RemovePlateSplits(true, 1));
    }
}
