/*
 * Chooses a text-note position strategy from the placement mode a subclass reports, and gives it
 * two plane sets. One set is the element's own bounding planes. The other, the placement set,
 * starts as a copy of those planes and may take sides from the last dimension planes when corners
 * are joined. Subclasses supply the mode and the join flags, and GetStrategy builds a new strategy
 * on every call.
 */
using GarveDex.WorkshopDrawings.Model;
using GarveDex.WorkshopDrawings.TextNote.Settings;
using Autodesk.Revit.DB;

namespace GarveDex.WorkshopDrawings.TextNote.TextNotePossition;

public abstract class TexNotePositionStrategyPickerBase
{
  private readonly FourBoundingPlanes _elementPlanes;
  private readonly FourBoundingPlanes _lastDimensionsPlanes;
  private readonly View _view;

  protected TexNotePositionStrategyPickerBase(View view,
    FourBoundingPlanes elementPlanes,
    FourBoundingPlanes lastDimensionsPlanes)
  {
    _view = view;
    _elementPlanes = elementPlanes;
    _lastDimensionsPlanes = lastDimensionsPlanes;
  }

  public ITextNotePossitionStrategy GetStrategy()
  {
    // An unrecognised mode falls back to the same HorizontalOnLeft strategy as its explicit case.
    switch (GetTextNotePlacementMode())
    {
      case TextNotePlacementMode.HorizontalOnLeft:
        return new HorizontalTextNotesOnLeftStrategy(
          _view,
          GetFourBoundingPlanesOfTextNotePlacement(), GetFourBoundingPlanesOfElemntSides());
      case TextNotePlacementMode.HorizontalOnRight:
        return new HorizontalTextNotesOnRightStrategy(
          _view,
          GetFourBoundingPlanesOfTextNotePlacement(), GetFourBoundingPlanesOfElemntSides());
      case TextNotePlacementMode.BottomNotesOnLeftTopNotesOnRight:
        return new HorizontalTextNotesBottomOnLeftTopOnRightStrategy(
          _view,
          GetFourBoundingPlanesOfTextNotePlacement(), GetFourBoundingPlanesOfElemntSides());
      case TextNotePlacementMode.Counterclockwise:
        return new CounterclockwiseStrategy(
          _view,
          GetFourBoundingPlanesOfTextNotePlacement(), GetFourBoundingPlanesOfElemntSides());
      case TextNotePlacementMode.Clockwise:
        return new ClockwiseStrategy(
          _view,
          GetFourBoundingPlanesOfTextNotePlacement(), GetFourBoundingPlanesOfElemntSides());
      default:
        return new HorizontalTextNotesOnLeftStrategy(
          _view,
          GetFourBoundingPlanesOfTextNotePlacement(), GetFourBoundingPlanesOfElemntSides());
    }
  }


  private FourBoundingPlanes GetFourBoundingPlanesOfTextNotePlacement()
  {
    // A new FourBoundingPlanes is built so that overwriting its sides below leaves _elementPlanes
    // unchanged.
    var textNotePlacementBounds = new FourBoundingPlanes(
      _elementPlanes.Top,
      _elementPlanes.Bottom,
      _elementPlanes.Left,
      _elementPlanes.Right);

    // The per-side flags are read only when IsJoinCorners is true. For example, with joining on
    // and only IsJoinRightCorner true, notes are bounded by the element's top, bottom and left
    // planes and by the last dimension's right plane.
    if (IsJoinCorners())
    {
      if (IsJoinRightCorner())
        textNotePlacementBounds.Right = _lastDimensionsPlanes.Right;
      if (IsJoinLeftCorner())
        textNotePlacementBounds.Left = _lastDimensionsPlanes.Left;
      if (IsJoinBottomCorner())
        textNotePlacementBounds.Bottom = _lastDimensionsPlanes.Bottom;
      if (IsJoinTopCorner())
        textNotePlacementBounds.Top = _lastDimensionsPlanes.Top;
    }

    return textNotePlacementBounds;
  }

  private FourBoundingPlanes GetFourBoundingPlanesOfElemntSides()
  {
    // Returned as is, without a copy, so every strategy built here receives this same instance.
    return _elementPlanes;
  }

  /// <summary>
  /// Abstract hooks: the mode selects the strategy class, and the join flags select which placement
  /// sides come from the last dimension planes.
  /// </summary>
  protected abstract TextNotePlacementMode GetTextNotePlacementMode();
  protected abstract bool IsJoinCorners();
  protected abstract bool IsJoinTopCorner();
  protected abstract bool IsJoinBottomCorner();
  protected abstract bool IsJoinLeftCorner();
  protected abstract bool IsJoinRightCorner();
}
