/*
 * Supplies the settings-based answers that TexNotePositionStrategyPickerBase needs to choose and
 * bound a strategy. The placement mode comes from TextNoteAnnotationSettings, and the single
 * IsJoinCorners setting answers all four per-side corner checks, so corners are joined on every
 * side or on none.
 */
using GarveDex.WorkshopDrawings.Model;
using GarveDex.WorkshopDrawings.TextNote.Settings;
using GarveDex.WorkshopDrawings.TextNote.Settings.Model;
using Autodesk.Revit.DB;

namespace GarveDex.WorkshopDrawings.TextNote.TextNotePossition;

public class TexNotePositionStrategyPicker : TexNotePositionStrategyPickerBase
{
  private readonly TextNoteAnnotationSettings _settings;

  public TexNotePositionStrategyPicker(
    View view,
    TextNoteAnnotationSettings settings,
    FourBoundingPlanes elementPlanes,
    FourBoundingPlanes lastDimensionsPlanes) : base(view, elementPlanes, lastDimensionsPlanes)
  {
    _settings = settings;
  }

  protected override TextNotePlacementMode GetTextNotePlacementMode()
  {
    return _settings.TextNotePlacementMode;
  }

  protected override bool IsJoinCorners()
  {
    return _settings.IsJoinCorners();
  }

  /// <summary>
  /// Every side check delegates to IsJoinCorners, so this one setting joins or frees all four sides
  /// together.
  /// </summary>
  protected override bool IsJoinTopCorner()
  {
    return IsJoinCorners();
  }

  protected override bool IsJoinBottomCorner()
  {
    return IsJoinCorners();
  }

  protected override bool IsJoinLeftCorner()
  {
    return IsJoinCorners();
  }

  protected override bool IsJoinRightCorner()
  {
    return IsJoinCorners();
  }
}
