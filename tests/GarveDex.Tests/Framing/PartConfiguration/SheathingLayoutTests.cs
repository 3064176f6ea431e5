/*
 * Checks three pieces of the sheathing layout model. A division profile's stored id is restored
 * from its family and type names. A part's join info gives the connection queries applied to it.
 * An opening's width picks one of several width ranges, which also controls which ranges stay
 * visible.
 */
using Autodesk.Revit.DB;
using GarveDex.Revit.FramingExtensions4D.Classes.Parts.Split.Modify;
using GarveDex.Revit.FramingExtensions4D.Forms.PartConfiguration.Model;
using GarveDex.Revit.FramingExtensions4D.FramingJoins.JoinTypes;
using Xunit;

namespace GarveDex.Tests.Framing.PartConfiguration;

public class SheathingLayoutTests
{
    [Fact]
    public void ALayoutTakesItsDivisionProfilesAgainByNameWhereTheStoredIdIsGone()
    {
        // The document holds one family symbol, "Division" / "Gap 10". The horizontal profile
        // names exactly that symbol, and no TypeUID is set beforehand.
        var doc = new Document();
        var profile = doc.Add(new FamilySymbol { Name = "Gap 10", FamilyName = "Division" });
        var layout = new SheathingLayout();
        layout.HorizontalDivisionProfile.TypeFamilyName = "Division";
        layout.HorizontalDivisionProfile.TypeName = "Gap 10";

        layout.UpdateTypeInfo(doc);

        // UpdateTypeInfo finds the symbol by its family name and type name and stores its UniqueId
        // as the TypeUID.
        Assert.Equal(profile.UniqueId, layout.HorizontalDivisionProfile.TypeUID);
        // The vertical profile names no type, so its TypeUID remains "-1".
        Assert.Equal("-1", layout.VerticalDivisionProfile.TypeUID);
    }

    [Fact]
    public void APartsJoinsTellWhichConnectionSettingsApplyToIt()
    {
        // The start join is FLE and the end join is F. Each query below reads one or both ends, so
        // start-only and end-only results differ.
        var partJoinInfo = new PartJoinInfo
        {
            IsOuter = true,
            StartJoinInfo = new WallJoinInfo { Wall0JoinType = WallJoinType.FLE },
            EndJoinInfo = new WallJoinInfo { Wall0JoinType = WallJoinType.F },
        };

        var metadata = new PartLayerMetadata(partJoinInfo);

        Assert.True(metadata.IsExterior);
        Assert.True(metadata.IsWallOuterCornerLConnectionWithButtEnd());
        Assert.False(metadata.IsWallOuterCornerLConnectionWithLongEnd());
        Assert.False(metadata.IsPartOnWallWithInnerCornerLConnection());
        Assert.True(metadata.IsPartOnWallWithFreeEndConnection());
        Assert.False(metadata.IsPartOnWallWithFreeStartConnection());
        Assert.True(metadata.IsPartOnWallWithAnyEndConnection());
        Assert.False(metadata.IsPartOnWallWithStartOrEndConnection());
    }

    [Fact]
    public void AnOpeningGetsTheOffsetsOfTheWidthRangeThatHoldsItsWidth()
    {
        var layer = new SheathingOpeningLayerSettings();
        // The two ranges meet at 1.0. Narrow has only a maximum and wide has only a minimum.
        var narrow = new OpeningWidthSettings { MaximalWidth = 1.0, TopOffset = 0.1 };
        var wide = new OpeningWidthSettings { MinimalWidth = 1.0, TopOffset = 0.2 };
        layer.WidthSettings.AddRange(new[] { narrow, wide });

        Assert.Same(narrow, layer.GetSettingsByWidth(0.5));
        // A width of exactly 1.0, the shared bound, resolves to the wide range and not to the
        // narrow one.
        Assert.Same(wide, layer.GetSettingsByWidth(1.0));

        // At width 3.0 the narrow range, whose maximum is 1.0, cannot apply, so it is hidden. The
        // wide range stays visible.
        layer.HideWidthSettings(3.0);
        Assert.False(narrow.IsVisible);
        Assert.True(wide.IsVisible);
    }
}
