/*
 * Checks that TexNotePositionStrategyPicker picks a strategy from the placement and underline
 * modes. It also checks where each strategy puts, aligns and directs the note of a dimension below
 * the element.
 */
using Autodesk.Revit.DB;
using GarveDex.WorkshopDrawings.Model;
using GarveDex.WorkshopDrawings.TextNote;
using GarveDex.WorkshopDrawings.TextNote.Settings;
using GarveDex.WorkshopDrawings.TextNote.Settings.Model;
using GarveDex.WorkshopDrawings.TextNote.TextNotePossition;
using Xunit;
using View = Autodesk.Revit.DB.View;

namespace GarveDex.Tests.WorkshopDrawings;

/// <summary>
/// An element 10 by 5 in a plan view, its outermost dimensions 2 further out on every side.
/// </summary>
public class TextNotePlacementTests
{
    /// <summary>
    /// The planes are given with outward normals: +Y through maxY, -Y through minY, -X through minX
    /// and +X through maxX.
    /// </summary>
    static FourBoundingPlanes Box(double minX, double minY, double maxX, double maxY) => new FourBoundingPlanes(
        Plane.CreateByNormalAndOrigin(XYZ.BasisY, new XYZ(0, maxY, 0)), Plane.CreateByNormalAndOrigin(-XYZ.BasisY, new XYZ(0, minY, 0)),
        Plane.CreateByNormalAndOrigin(-XYZ.BasisX, new XYZ(minX, 0, 0)), Plane.CreateByNormalAndOrigin(XYZ.BasisX, new XYZ(maxX, 0, 0)));

    /// <summary>
    /// The dimension runs from x 3 to x 4 at y -1, between the element's bottom at 0 and the outer
    /// bottom at -2.
    /// </summary>
    static (View view, Dimension dimension) BottomDimension()
    {
        var doc = new Document();
        var view = doc.Add(new ViewPlan());
        using (new ModelChange(doc))
            return (view, doc.Create.NewDimension(view, Line.CreateBound(new XYZ(3, -1, 0), new XYZ(4, -1, 0)), new ReferenceArray()));
    }

    static ITextNotePossitionStrategy Strategy(View view, TextNotePlacementMode mode, TextNoteUnderlinesMode underlines) =>
        new TexNotePositionStrategyPicker(view, new TextNoteAnnotationSettings { TextNotePlacementMode = mode, TextNoteUnderlinesMode = underlines },
            Box(0, 0, 10, 5), Box(-2, -2, 12, 7)).GetStrategy();

    [Fact]
    public void TheModeDecidesTheSideANoteOfABottomDimensionGoesToAndJoinedCornersMoveItOutToTheOuterDimensions()
    {
        var (view, dimension) = BottomDimension();

        var clockwise = Strategy(view, TextNotePlacementMode.Clockwise, TextNoteUnderlinesMode.ConnectedUnderlines);
        // Clockwise with connected underlines puts the note at the outer left, x -2, and starts
        // the underline at the element's edge, x 0. The text is right-aligned and the line runs in
        // -X.
        Assert.True(clockwise.GetTextNotePositionOrigin(dimension, PositionType.Bottom).IsAlmostEqualTo(new XYZ(-2, -1, 0)));
        Assert.True(clockwise.TextNodeUnderlineStartPossition(dimension, PositionType.Bottom).IsAlmostEqualTo(new XYZ(0, -1, 0)));
        Assert.Equal(TextAlignFlags.TEF_ALIGN_RIGHT, clockwise.GetTextNoteTextAlignment(PositionType.Bottom));
        Assert.True(clockwise.GetTextNoteLineDirection(PositionType.Bottom).IsAlmostEqualTo(-XYZ.BasisX));

        var onRight = Strategy(view, TextNotePlacementMode.HorizontalOnRight, TextNoteUnderlinesMode.NoUnderlines);
        // HorizontalOnRight without underlines puts the note at the element's right edge, x 10,
        // centred.
        Assert.True(onRight.GetTextNotePositionOrigin(dimension, PositionType.Bottom).IsAlmostEqualTo(new XYZ(10, -1, 0)));
        Assert.Equal(TextAlignFlags.TEF_ALIGN_CENTER, onRight.GetTextNoteTextAlignment(PositionType.Bottom));

        var byDefault = Strategy(view, TextNotePlacementMode.DefaultSmartAssemblies, TextNoteUnderlinesMode.NoUnderlines);
        // The default mode picks the left-horizontal strategy, which stays at the element's left
        // edge, x 0, not at the outer -2.
        Assert.IsType<HorizontalTextNotesOnLeftStrategy>(byDefault);
        Assert.True(byDefault.GetTextNotePositionOrigin(dimension, PositionType.Bottom).IsAlmostEqualTo(new XYZ(0, -1, 0)));
    }
}
