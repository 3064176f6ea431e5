/*
 * Checks small rules on nogging and stud data. These cover which nogging array starts count from
 * the top or the bottom, and which opening placement limits use from-to limits or let openings
 * join. They also cover which frame side reads the end distance to connecting walls.
 */
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using GarveDex.Revit.FramingExtensions4D.Frame;
using Xunit;

namespace GarveDex.Tests.Framing.Data;

public class NoggingAndStudSpacingRulesTests
{
    [Fact]
    public void NoggingArraysCountFromTheTopOrTheBottomAndTheMiddleCountsAsBottom()
    {
        Assert.True(ArrayFromTopBottom.FromHigherElementInPairFromTop.IsFromTop());
        Assert.False(ArrayFromTopBottom.FromTop.IsFromBottom());
        Assert.True(ArrayFromTopBottom.FromHigherElementInPairFromBottom.IsFromBottom());
        // FromMiddle counts as from the bottom only for the check that includes the centre; the
        // plain bottom check rejects it.
        Assert.True(ArrayFromTopBottom.FromMiddle.IsFromBottomWithCenter());
        Assert.False(ArrayFromTopBottom.FromMiddle.IsFromBottom());
    }

    [Fact]
    public void OpeningLimitsOfNoggingsDecideWhereTheyArePlacedAndWhetherOpeningsJoin()
    {
        // All places noggings everywhere, so it is not an opening-only limit.
        Assert.False(NoggingPlacementLimits.All.AllowsOnlyOnSomeKindOfOpening());
        Assert.True(NoggingPlacementLimits.OnlyDoorsCat.AllowsOnlyOnSomeKindOfOpening());
        // Only-windows placement uses from-to limits; skipping openings does not, yet skipping
        // still lets openings join.
        Assert.True(NoggingPlacementLimitsUtils.UseFromToLimits(NoggingPlacementLimits.OnlyWindowsCat));
        Assert.False(NoggingPlacementLimitsUtils.UseFromToLimits(NoggingPlacementLimits.SkipOpenings));
        Assert.True(NoggingPlacementLimitsUtils.AllowsOpeningJoining(NoggingPlacementLimits.SkipOpenings));
        Assert.False(NoggingPlacementLimitsUtils.AllowsOpeningJoining(NoggingPlacementLimits.OnlyOpeningsCat));
    }

    [Fact]
    public void OnlyTheRightSideTakesTheEndDistanceToTheConnectingWalls()
    {
        var data = new FirsStudSpacingData { StartDistanceToConnectingWallsExterior = 0.5, EndDistanceToConnectingWallsExterior = 0.75 };

        // Right reads the end distance, 0.75; Left and even SideRight read the start distance,
        // 0.5.
        Assert.Equal(0.75, data.GetDistanceToConnectingWallsExterior(FrameSide.Right));
        Assert.Equal(0.5, data.GetDistanceToConnectingWallsExterior(FrameSide.Left));
        Assert.Equal(0.5, data.GetDistanceToConnectingWallsExterior(FrameSide.SideRight));
    }
}
