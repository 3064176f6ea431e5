/*
 * Unit tests check how the text note settings models keep conflicting options consistent when one
 * property is set, and which queries report underlining, corner joining and smart-assembly
 * placement.
 */
using GarveDex.WorkshopDrawings.TextNote;
using GarveDex.WorkshopDrawings.TextNote.Settings;
using GarveDex.WorkshopDrawings.TextNote.Settings.Model;
using Xunit;

namespace GarveDex.Tests.WorkshopDrawings;

public class TextNoteSettingsTests
{
    [Fact]
    public void UnderlinesAndJoinedCornersExcludeEachOther()
    {
        // Clockwise is set first so that the later reset to DefaultSmartAssemblies shows up as a
        // real change.
        var corners = new JoinDimensionsInCorners { TextNotePositionSetings = { TextNotePlacementMode = TextNotePlacementMode.Clockwise } };
        Assert.True(corners.Allow(true, false));

        // Turning underlines on is expected to clear corner joining, disable position settings,
        // reset the placement mode and switch off vertical deletion.
        corners.PutNoteUnderlines = true;
        Assert.False(corners.JoinDimensionCorners);
        Assert.False(corners.Allow(false, true));
        Assert.False(corners.IsTextNotePossitionsEnabled);
        Assert.Equal(TextNotePlacementMode.DefaultSmartAssemblies, corners.TextNotePositionSetings.TextNotePlacementMode);
        Assert.False(corners.TextNotePositionSetings.IsDeleteVerticalIfJoinedByCornerWithHorizontalEnabled);

        corners.JoinDimensionCorners = true;
        // With joining on and the top-right corner off, Allow is expected to refuse only when both
        // arguments are false.
        corners.JoinTopRightCorner = false;
        Assert.False(corners.PutNoteUnderlines);
        Assert.True(corners.Allow(true, true) && corners.Allow(false, true) && corners.Allow(true, false));
        Assert.False(corners.Allow(false, false));
    }

    [Fact]
    public void UnderlineModesDecideJoiningAndTheSidesThatGetLines()
    {
        var settings = new TextNoteAnnotationSettings();
        Assert.False(settings.IsUnderlines() || settings.IsJoinCorners());
        settings.TextNoteUnderlinesMode = TextNoteUnderlinesMode.Underlines;
        Assert.True(settings.IsUnderlines() && !settings.IsJoinCorners());
        settings.TextNoteUnderlinesMode = TextNoteUnderlinesMode.ConnectedUnderlines;
        Assert.True(settings.IsUnderlines() && settings.IsJoinCorners());

        // Right stays true, so underlines are still placed; only all four sides false yields none.
        settings.UnderlineSettings.Top = settings.UnderlineSettings.Bottom = settings.UnderlineSettings.Left = false;
        Assert.True(settings.UnderlineSettings.IsPlaceUnderlines());
        settings.UnderlineSettings.Right = false;
        Assert.False(settings.UnderlineSettings.IsPlaceUnderlines());

        // The short-dimensions variant also counts as a default smart-assemblies mode.
        Assert.True(TextNotePlacementMode.DefaultSmartAssembliesWithShortDimensions.IsDefaultSmartAssemblies());
        Assert.False(TextNotePlacementMode.Counterclockwise.IsDefaultSmartAssemblies());
    }

    [Fact]
    public void TextNotesAndTagsWithoutNotesAreNotBothOn()
    {
        var settings = new TextNoteGeneralSettings { CreateTextNotes = false, CreateTags = true };
        Assert.True(settings.CreateTags);
        // Turning on text notes is expected to clear CreateTags, so the two are never both on.
        settings.CreateTextNotes = true;
        Assert.False(settings.CreateTags);

        Assert.False(settings.IsTextNoteUnderlined);
        // The default position type reports no underline; AboveLine does.
        settings.TextNotePositionType = TextNotePosition.AboveLine;
        Assert.True(settings.IsTextNoteUnderlined);
    }
}
