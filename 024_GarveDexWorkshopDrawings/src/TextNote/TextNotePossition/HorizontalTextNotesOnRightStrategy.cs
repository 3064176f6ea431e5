/*
 * Sets up a text-note position strategy that places notes at the horizontal positions (Bottom,
 * Top, MiddleHorizontal) on the right plane and notes at the vertical positions on the top plane.
 * It mirrors the left-side strategy, except that text is centred and horizontal lines run along
 * the view's right direction. The base class does the projection.
 */
using System.Collections.Generic;
using GarveDex.WorkshopDrawings.Model;
using Autodesk.Revit.DB;

namespace GarveDex.WorkshopDrawings.TextNote.TextNotePossition;

public class HorizontalTextNotesOnRightStrategy : TextNotePositionStrategyBase
{
  public HorizontalTextNotesOnRightStrategy(View view,
    FourBoundingPlanes textNotePlacementBounds,
    FourBoundingPlanes elementBoundingPlanes
  ) : base(textNotePlacementBounds,
    elementBoundingPlanes,
    GetPlaneByPossition,
    GetPossitionToTextAllign(),
    GetPossitionToTextNoteLineDirection(view)
  )
  {
  }

  private static Plane GetPlaneByPossition(PositionType position, FourBoundingPlanes fourBoundingPlanes)
  {
    if (position == PositionType.Left)
      return fourBoundingPlanes.Top;
    if (position == PositionType.Right)
      return fourBoundingPlanes.Top;
    if (position == PositionType.MiddleVertical)
      return fourBoundingPlanes.Top;
    if (position == PositionType.Bottom)
      return fourBoundingPlanes.Right;
    if (position == PositionType.Top)
      return fourBoundingPlanes.Right;
    // MiddleHorizontal, and any other unlisted position, falls back to the right plane.
    return fourBoundingPlanes.Right;
  }

  /// <summary>
  /// Every one of the six positions is centred, so alignment here does not depend on the position.
  /// </summary>
  private static Dictionary<PositionType, TextAlignFlags> GetPossitionToTextAllign()
  {
    return new Dictionary<PositionType, TextAlignFlags>
    {
      { PositionType.Left, TextAlignFlags.TEF_ALIGN_CENTER },
      { PositionType.Right, TextAlignFlags.TEF_ALIGN_CENTER },
      { PositionType.Bottom, TextAlignFlags.TEF_ALIGN_CENTER },
      { PositionType.Top, TextAlignFlags.TEF_ALIGN_CENTER },
      { PositionType.MiddleVertical, TextAlignFlags.TEF_ALIGN_CENTER },
      { PositionType.MiddleHorizontal, TextAlignFlags.TEF_ALIGN_CENTER }
    };
  }

  /// <summary>
  /// Horizontal positions run along the view's right direction, not its negation, and vertical
  /// positions use the view's up direction.
  /// </summary>
  private static Dictionary<PositionType, XYZ> GetPossitionToTextNoteLineDirection(View view)
  {
    return new Dictionary<PositionType, XYZ>
    {
      { PositionType.Left, view.UpDirection },
      { PositionType.Right, view.UpDirection },
      { PositionType.MiddleVertical, view.UpDirection },
      { PositionType.Bottom, view.RightDirection },
      { PositionType.Top, view.RightDirection },
      { PositionType.MiddleHorizontal, view.RightDirection }
    };
  }
}
