/*
 * Places one text note beside each visible dimension in a view and returns the notes that were
 * created. CreateTextNotes walks the DimensionAndTextNoteInfo entries and skips hidden ones and
 * sides turned off in the underline settings. It asks TextNoteFormulaEvaluator for each text, then
 * decides whether the dimension runs horizontally or vertically in the view. From the entry's
 * Position it picks a bounding plane to project onto, an alignment, a direction and an underline
 * start point. These go into a TextNoteCreationData passed to CreateTextNote. A failure on one
 * entry skips only that entry, and a failure outside the loop returns what was collected so far.
 */
using Autodesk.Revit.DB;

using GarveDex.Revit.Extentions.Utilities;
using GarveDex.Utilities;
using GarveDex.Utilities.EnumUtils;
using GarveDex.Geometry;
using GarveDex.WorkshopDrawings.Model;
using GarveDex.WorkshopDrawings.TextNote.Persistance;
using GarveDex.WorkshopDrawings.TextNote.Settings;
using GarveDex.WorkshopDrawings.TextNote.Settings.Model;
using GarveDex.WorkshopDrawings.TextNote.TextNoteFormula;

namespace GarveDex.WorkshopDrawings.TextNote
{
    public class DefaultSmartAssembliesTextNoteCreator : TextNoteManager
    {
        /// <summary>
        /// Planes around the element; note positions are projected onto them, and underline start
        /// points are always projected onto these planes.
        /// </summary>
        private readonly FourBoundingPlanes _elementPlanes;
        /// <summary>
        /// Used instead of _elementPlanes for Top and Bottom notes when JoinCorners is on, so notes
        /// move out to the last dimension line.
        /// </summary>
        private readonly FourBoundingPlanes _lastDimensionsPlanes;
        private readonly TextNoteAnnotationSettings _settings;
        private readonly TextNoteFormulaEvaluator _textNoteFormulaEvaluator;

        /// <summary>
        /// tnType and view go to TextNoteManager; the _view used below is inherited from there.
        /// </summary>
        public DefaultSmartAssembliesTextNoteCreator(FourBoundingPlanes elementPlanes, FourBoundingPlanes lastDimensionsPlanes, TextNoteAnnotationSettings settings, Autodesk.Revit.DB.TextNoteType tnType, View view, TextNoteFormulaEvaluator textNoteFormulaEvaluator) : base(tnType, view)
        {
            _elementPlanes = elementPlanes;
            _lastDimensionsPlanes = lastDimensionsPlanes;
            _settings = settings;
            _textNoteFormulaEvaluator = textNoteFormulaEvaluator;
        }

        /// <summary>
        /// Null entries and entries without a Dimension are dropped before the loop. The returned
        /// list holds only the notes for which CreateTextNote returned non-null.
        /// </summary>
        public List<TextNoteExtendedInfo> CreateTextNotes(List<DimensionAndTextNoteInfo> all)
        {
            var list = new List<TextNoteExtendedInfo>();

            try
            {
                foreach (var x in all.FindAll(x => x?.Dimension != null).ToList())
                {
                    try
                    {
                        if (x.Dimension.IsHidden(this._view) || !DimensionUtilities.IsDimensionVisibleInView(this._view, x.Dimension))
                            continue;

                        // The note type is looked up in the dimension's document from the entry's
                        // own settings. If the id does not resolve to a TextNoteType, the as-cast
                        // yields null, and null is passed on.
                        var tht = x.Dimension.Document.GetElement(x.MainTextNoteSettings.TextNoteSettings.TextNoteType.Id) as Autodesk.Revit.DB.TextNoteType;

                        var textNote = _textNoteFormulaEvaluator.GetDimensionComment(x.Dimension, x.MainTextNoteSettings.Formula, x.TextNoteText, TextNoteManagerSmartDimensions.GetElementsInDimensionForCountPurposes, x.RuleCategory, x.RuleGroupId, !x.IsTotal);

                        var isHorSide = true;
                        // A dimension whose line runs along the view's up direction, in either
                        // sense and within a 0.0001 tolerance, counts as vertical; any other
                        // direction counts as horizontal. The cast to Line throws for a curve that
                        // is not a line, and that skips the entry.
                        if (this._view.UpDirection.IsVectorsEqualAnySideByPointCompare(((Line) x.Dimension.Curve).Direction, 0.0001))
                        {
                            isHorSide = false;
                        }

                        // In Underlines mode, a side switched off in UnderlineSettings drops the
                        // note. Horizontal dimensions are checked only against Top and Bottom, and
                        // vertical ones only against Left and Right.
                        if (this._settings.TextNoteUnderlinesMode == TextNoteUnderlinesMode.Underlines)
                        {
                            if (isHorSide)
                            {
                                if (x.Position.Has(PositionType.Top) && !this._settings.UnderlineSettings.Top)
                                    continue;
                                if (x.Position.Has(PositionType.Bottom) && !this._settings.UnderlineSettings.Bottom)
                                    continue;
                            }
                            else
                            {
                                if (x.Position.Has(PositionType.Left) && !this._settings.UnderlineSettings.Left)
                                    continue;
                                if (x.Position.Has(PositionType.Right) && !this._settings.UnderlineSettings.Right)
                                    continue;
                            }
                        }


                        // True only for a horizontal dimension with a Top position while
                        // JoinCorners is on; with JoinCorners off it is always false.
                        var isEleRight = this._settings.IsJoinCorners() && isHorSide && x.Position.Has(PositionType.Top);


                        var dimensionRightDir = this._view.RightDirection;
                        var dimensionUpDir = this._view.UpDirection;

                        // For vertical dimensions the frame is turned: right becomes view-down and
                        // up becomes view-left, to match the quarter-turn rotation set below.
                        if (!isHorSide)
                        {
                            dimensionRightDir = this._view.UpDirection.Negate();
                            dimensionUpDir = this._view.RightDirection.Negate();
                        }

                        var dimensionPlacement = TextAlignFlags.TEF_ALIGN_LEFT;
                        if (!isHorSide)
                        {
                            if (this._settings.IsJoinCorners())
                                continue; //line is vertical so has no place to be placed, will set on horiz line by default if switch is on
                            // Vertical notes default to right alignment; the side branches below
                            // may override it.
                            dimensionPlacement = TextAlignFlags.TEF_ALIGN_RIGHT;
                        }


                        // The note starts at the dimension line's origin and is then projected
                        // onto a bounding plane; extensionPos later becomes the underline start.
                        var dimLine = x.Dimension.Curve as Line;
                        var originDim = dimLine.Origin;
                        var extensionPos = originDim;

                        // Stays null unless a branch sets an explicit underline direction. While
                        // it is null, both the offset and the underline use dimensionRightDir.
                        XYZ textNoteUnderlineDirection = null;
                        PositionType textNotePos;

                        if (isHorSide)
                        {
                            // Bottom notes use _lastDimensionsPlanes when JoinCorners is on and
                            // the element planes otherwise. They go to the right plane with left
                            // alignment, or, when isEleRight is set, to the left plane with right
                            // alignment and a reversed direction.
                            var planes = _elementPlanes;
                            if (x.Position.Has(PositionType.Bottom))
                            {
                                if (this._settings.IsJoinCorners())
                                    planes = _lastDimensionsPlanes;

                                textNotePos = PositionType.Bottom; //textNotePosition


                                if (isEleRight)
                                {
                                    originDim = ProjectionUtils.PointProjectionOnPlane(planes.Left, originDim);
                                    // extensionPos is projected onto the element planes even when
                                    // originDim used the outer planes, so with JoinCorners the two
                                    // points differ by the gap between those planes.
                                    extensionPos = ProjectionUtils.PointProjectionOnPlane(_elementPlanes.Left, originDim);
                                    dimensionPlacement = TextAlignFlags.TEF_ALIGN_RIGHT;
                                    dimensionRightDir = dimensionRightDir.Negate();
                                }
                                else
                                {
                                    originDim = ProjectionUtils.PointProjectionOnPlane(planes.Right, originDim);
                                    extensionPos = ProjectionUtils.PointProjectionOnPlane(_elementPlanes.Right, originDim);
                                    dimensionPlacement = TextAlignFlags.TEF_ALIGN_LEFT;
                                }
                            }
                            else //PositionType.Top
                            {
                                if (this._settings.IsJoinCorners())
                                    planes = _lastDimensionsPlanes;
                                else
                                    planes = _elementPlanes;

                                textNotePos = PositionType.Top; //textNotePosition

                                if (isEleRight)
                                {
                                    // When planes.Right is null, nothing is projected: originDim
                                    // and extensionPos stay at the dimension origin, and the
                                    // default left alignment is kept.
                                    if (planes.Right != null)
                                    {
                                        originDim = ProjectionUtils.PointProjectionOnPlane(planes.Right, originDim);
                                        extensionPos = ProjectionUtils.PointProjectionOnPlane(_elementPlanes.Right, originDim);
                                        dimensionPlacement = TextAlignFlags.TEF_ALIGN_LEFT;
                                    }
                                }
                                else
                                {
                                    // Without isEleRight, which covers every Top note when
                                    // JoinCorners is off, the note goes to the left plane,
                                    // right-aligned, with its underline pointing toward view-left.
                                    originDim = ProjectionUtils.PointProjectionOnPlane(planes.Left, originDim);
                                    extensionPos = ProjectionUtils.PointProjectionOnPlane(_elementPlanes.Left, originDim);
                                    textNoteUnderlineDirection = dimensionRightDir.Negate();
                                    dimensionPlacement = TextAlignFlags.TEF_ALIGN_RIGHT;
                                }
                            }

                            double distance1 = originDim.DistanceTo(extensionPos);
                        }
                        else
                        {
                            // Vertical notes reach here only with JoinCorners off, because of the
                            // continue above. Left notes without isEleRight are projected onto the
                            // bottom plane, underline toward view-down, text direction view-up.
                            // Right notes without isEleRight go onto the top plane, left-aligned.
                            if (x.Position.Has(PositionType.Left))
                            {
                                textNotePos = PositionType.Left; //textNotePosition
                                if (isEleRight)
                                {
                                    originDim = ProjectionUtils.PointProjectionOnPlane(_elementPlanes.Top, originDim);
                                    dimensionRightDir = dimensionRightDir.Negate();
                                    dimensionPlacement = TextAlignFlags.TEF_ALIGN_LEFT;
                                }
                                else
                                {
                                    textNoteUnderlineDirection = dimensionRightDir;
                                    dimensionRightDir = dimensionRightDir.Negate();
                                    originDim = ProjectionUtils.PointProjectionOnPlane(_elementPlanes.Bottom, originDim);
                                }
                            }
                            else //PositionType.Right
                            {
                                textNotePos = PositionType.Right; //textNotePosition
                                if (isEleRight)
                                {
                                    originDim = ProjectionUtils.PointProjectionOnPlane(_elementPlanes.Bottom, originDim);
                                    dimensionPlacement = TextAlignFlags.TEF_ALIGN_RIGHT;
                                }
                                else
                                {
                                    originDim = ProjectionUtils.PointProjectionOnPlane(_elementPlanes.Top, originDim);
                                    dimensionRightDir = dimensionRightDir.Negate();
                                    dimensionPlacement = TextAlignFlags.TEF_ALIGN_LEFT;
                                }
                            }
                        }

                        // For vertical notes the underline starts at the projected point itself;
                        // horizontal notes keep the element-plane projection from above.
                        if (!isHorSide)
                            extensionPos = originDim;

                        //offset from dimension
                        var offset = GetTextNoteOffset(x.MainTextNoteSettings.TextNoteSettings);

                        // The offset is multiplied by the view scale. For example, an offset of
                        // 0.01 at scale 50 moves the point 0.5 model units along the explicit
                        // underline direction, or along dimensionRightDir when none was set.
                        if (!offset.IsZero())
                        {
                            if (textNoteUnderlineDirection == null)
                                originDim += dimensionRightDir * (offset * _view.Scale);
                            else
                                originDim += textNoteUnderlineDirection * (offset * _view.Scale);
                        }

                        // Vertical notes are turned a quarter turn (π/2 radians), and horizontal
                        // ones are left unrotated.
                        var dimensionRotation = 0d;
                        if (!isHorSide)
                            dimensionRotation = Math.PI / 2;


                        // The underline direction falls back to dimensionRightDir. Offset is
                        // passed unscaled, while Possition already includes the scaled shift.
                        var data = new TextNoteCreationData
                        {
                            Possition = originDim,
                            Text = textNote,
                            Alignment = dimensionPlacement,
                            Rotation = dimensionRotation,
                            TextNodeUnderlineDirection = textNoteUnderlineDirection ?? dimensionRightDir,
                            SimplifiedPosition = textNotePos,
                            Offset = offset,
                            TextNodeUnderlineStartPossition = extensionPos,
                            TextNotePositionType = x.MainTextNoteSettings.TextNoteSettings.TextNotePositionType
                        };
                        // dimensionUpDir is the turned up vector for vertical notes; a null result
                        // adds nothing to the list.
                        var res = CreateTextNote(data, _view, tht, dimensionUpDir, x.Dimension);
                        if (res != null)
                            list.Add(res);
                    }
                    catch 
                    {
                        //skip this text note
                    }
                }
            }
            catch
            {
            }

            return list;
        }
    }
}
