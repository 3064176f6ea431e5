/*
 * Answers what a text-note placer asks for at each position: where a note starts, where its
 * underline starts, how its text aligns and which way its line runs. Two PossitionTypePlanes built
 * with the same plane selector cover the placement bounds and the element sides, so both points
 * fall on the same side of their own plane set. Alignment and direction come directly from
 * dictionaries passed in by the derived strategy.
 */
using System;
using System.Collections.Generic;
using GarveDex.WorkshopDrawings.Model;
using Autodesk.Revit.DB;

namespace GarveDex.WorkshopDrawings.TextNote.TextNotePossition;

public class TextNotePositionStrategyBase : ITextNotePossitionStrategy
{
  private readonly PossitionTypePlanes _positionTypePlanesOfTextNotePlacementBounds;
  private readonly PossitionTypePlanes _positionTypePlanesOfElementSides;
  private readonly Dictionary<PositionType, TextAlignFlags> _simplePositionTexNoteTextAlignment;
  private readonly Dictionary<PositionType, XYZ> _simplePositionToTextNoteLineDirection;

  public TextNotePositionStrategyBase(FourBoundingPlanes textNotePlacementBounds,
    FourBoundingPlanes elementBoundingPlanes,
    Func<PositionType, FourBoundingPlanes, Plane> positionToPlaneFactory,
    Dictionary<PositionType, TextAlignFlags> positionToTextAlign,
    Dictionary<PositionType, XYZ> positionToTextNoteLineDirection
  )
  {
    // Each PossitionTypePlanes calls the selector for all six positions during construction, so
    // the planes are fixed from this point on.
    _positionTypePlanesOfTextNotePlacementBounds =
      new PossitionTypePlanes(textNotePlacementBounds, positionToPlaneFactory);
    _positionTypePlanesOfElementSides = new PossitionTypePlanes(elementBoundingPlanes, positionToPlaneFactory);
    _simplePositionTexNoteTextAlignment = positionToTextAlign;
    _simplePositionToTextNoteLineDirection = positionToTextNoteLineDirection;
  }

  public XYZ GetTextNotePositionOrigin(Autodesk.Revit.DB.Dimension dimension,
    PositionType simplifiedPosition)
  {
    // The dimension's line origin is projected onto the placement plane for the position. The
    // dimension's Curve must be a Line; otherwise the as-cast gives null and reading Origin
    // throws.
    return _positionTypePlanesOfTextNotePlacementBounds.GetPointOnPlane(
      (dimension.Curve as Line).Origin, simplifiedPosition);
  }

  public XYZ TextNodeUnderlineStartPossition(Dimension dimension, PositionType simplifiedPosition)
  {
    // The same origin is projected onto the element-side plane instead. For example, Bottom in the
    // left strategy gives two left-plane points, one on the placement bound and one on the
    // element.
    return _positionTypePlanesOfElementSides.GetPointOnPlane((dimension.Curve as Line).Origin,
      simplifiedPosition);
  }

  public TextAlignFlags GetTextNoteTextAlignment(PositionType simplifiedPosition)
  {
    // A position missing from the dictionary throws KeyNotFoundException; each strategy shown
    // fills all six positions.
    return _simplePositionTexNoteTextAlignment[simplifiedPosition];
  }

  public XYZ GetTextNoteLineDirection(PositionType simplifiedPosition)
  {
    return _simplePositionToTextNoteLineDirection[simplifiedPosition];
  }
}
