/*
 * Creates Revit text notes next to dimensions and records each one in CreatedTextNotes, together
 * with the width its underline will need. The dimension overload takes the origin, line direction
 * and alignment from an ITextNotePossitionStrategy. It applies the settings offset, turns
 * non-horizontal dimensions a quarter turn and hands a TextNoteCreationData to the second
 * overload. That overload creates the note, sets its type and alignment, regenerates, measures the
 * text, builds the TextNoteExtendedInfo and, for AboveLine placement, shifts the note off the
 * line. The recorded width divides the model-space underline span by the view scale, so consumers
 * such as TexNoteUnderlinePlacer multiply it by the scale again.
 */
using Autodesk.Revit.DB;

using GarveDex.CollectionExtensions;
using GarveDex.ElementUtils;
using GarveDex.Geometry;
using GarveDex.Utilities;
using GarveDex.WorkshopDrawings.TextNote.Persistance;
using GarveDex.WorkshopDrawings.TextNote.TextNoteFormula;
using GarveDex.WorkshopDrawings.TextNote.TextNotePossition;
using GarveDex.WorkshopDrawings.TextNote.Underline;
using System.Diagnostics.CodeAnalysis;

namespace GarveDex.WorkshopDrawings.TextNote
{
    public class TextNoteManager
    {
        /// <summary>
        /// Multiplied with the font's measured text width in CreateTextNote to turn it into a
        /// length that is added to the note's recorded width.
        /// </summary>
        private static readonly double KoefPixelsToFeet = 1.0 /864.0;
        /// <summary>
        /// Of these four raw ids, CreateTextNote writes the two alignment ids on each new note,
        /// reads the margin from the note's type and reads the text offset from the dimension's
        /// type.
        /// </summary>
        private const BuiltInParameter TextHorizontalAlignParameter = (BuiltInParameter)(-1006308);
        private const BuiltInParameter TextVerticalAlignParameter = (BuiltInParameter)(-1006309);
        private const BuiltInParameter TextNoteMarginParameter = (BuiltInParameter)(-1006501);
        private const BuiltInParameter DimensionTextOffsetParameter = (BuiltInParameter)(-1006401);
        protected readonly TextNoteType _tnType;
        protected readonly View _view;
        private Plane _viewPlane;

        public List<Element> CreatedCorners = new();
        /// <summary>
        /// Gathers every TextNoteExtendedInfo this instance returns, in creation order; a note that
        /// fails to create is never added.
        /// </summary>
        public List<TextNoteExtendedInfo> CreatedTextNotes = new();

        public TextNoteManager(TextNoteType tnType, View view)
        {
            _tnType = tnType;
            _view = view;
        }

        public View View => _view;


        public TextNoteExtendedInfo? CreateTextNote(Dimension dimension, PositionType simplifiedPosition, string dimensionComment, ITextNotePossitionStrategy textNotePositionStrategy, TextNoteGeneralSettingsBase settings, TextNotePosition textNotePositionType = TextNotePosition.AboveLine)
        {
            // A dimension counts as horizontal unless its line direction matches the view's up
            // direction in either sense. For vertical ones the text's up becomes the negated right
            // direction and the note is rotated by π/2 below.
            var horisontalDimension = IsHorizontal(dimension);

            var textNoteDimLineDirection = textNotePositionStrategy.GetTextNoteLineDirection(simplifiedPosition);
            var upDirection = _view.UpDirection;
            if (!horisontalDimension)
            {
                upDirection = _view.RightDirection.Negate();
            }

            var textNotePossition = textNotePositionStrategy.GetTextNotePositionOrigin(dimension, simplifiedPosition);

            // Offset is a paper distance, so multiplying by the view scale gives model feet:
            // Offset 0.01 at scale 50 moves the origin 0.5 ft along the line direction. A null
            // settings object gives zero and skips the move.
            var shift = GetTextNoteOffset(settings);
            if (!DoubleUtilities.IsZero(shift))
            {
                textNotePossition += textNoteDimLineDirection * (shift * _view.Scale);
            }

            double rotation = 0.0;
            if (!horisontalDimension)
            {
                rotation = Math.PI / 2.0;
            }

            // When settings is present its TextNotePositionType is used; the textNotePositionType
            // argument matters only when settings is null.
            var creationData = new TextNoteCreationData
            {
                Possition = textNotePossition,
                TextNodeUnderlineStartPossition =
                    textNotePositionStrategy.TextNodeUnderlineStartPossition(dimension, simplifiedPosition),
                TextNodeUnderlineDirection = textNoteDimLineDirection,
                Offset = shift,
                Text = dimensionComment,
                SimplifiedPosition = simplifiedPosition,
                Alignment = textNotePositionStrategy.GetTextNoteTextAlignment(simplifiedPosition),
                Rotation = rotation,
                TextNotePositionType = settings?.TextNotePositionType ?? textNotePositionType
            };

            return CreateTextNote(creationData, _view, _tnType, upDirection,
                dimension
            );
        }

        /// <summary>
        /// Returns settings.Offset, or 0 when settings is null.
        /// </summary>
        protected double GetTextNoteOffset(TextNoteGeneralSettingsBase settings)
        {
            double offset = 0.0;
            if (settings != null)
            {
                offset = settings.Offset;
            }

            return offset;
        }

        /// <summary>
        /// The curve is taken as a Line, so a dimension running along the view's right direction
        /// counts as horizontal.
        /// </summary>
        private bool IsHorizontal(Dimension dimension)
        {
            return !VectorUtils.IsVectorsEqualAnySide(_view.UpDirection, (dimension.Curve as Line).Direction);
        }


        /// <summary>
        /// verticalDirectionForTextOriginal is the direction the AboveLine shift moves along. dim
        /// supplies the type name stored in the result and, for AboveLine placement, its type's
        /// text offset. Returns null, recording nothing, when TextNoteUtils.NewTextNote yields no
        /// note.
        /// </summary>
        public TextNoteExtendedInfo? CreateTextNote(TextNoteCreationData creationData, View view, TextNoteType? textNoteType, XYZ verticalDirectionForTextOriginal, Dimension? dim)
        {
            var tNote = TextNoteUtils.NewTextNote(view.Document, view, creationData.Possition, creationData.Alignment, creationData.Text, textNoteType, creationData.Rotation);


            if (tNote != null)
            {
                if (textNoteType != null)
                {
                    Element noteElement = tNote;
                    // ChangeTypeId takes a ref Element, so the note is passed through a local of
                    // that type.
                    ElementInfoUtils.ChangeTypeId(ref noteElement, textNoteType.Id);
                }

                // The alignment enum value is written straight into the horizontal alignment
                // parameter as an int.
                ParameterUtilsAc.SetParameterValue(tNote,
                    TextHorizontalAlignParameter,
                    (int)creationData.Alignment);

                ParameterUtilsAc.SetParameterValue(tNote,
                    TextVerticalAlignParameter,
                    1024);

                // Regenerates before the font and height are read so that they follow the type and
                // parameter changes just written.
                DocumentRefreshUtils.RegenerateDocument(view.Document);
                var textwidth = tNote.TextNoteType.GetFont().GetTextWidth(tNote.Text);
                double noteShift = textwidth.Width * KoefPixelsToFeet;
                var leftRighMargin =
                    ParameterUtilsAc.GetParameterValueAsDoubleNotNullable(tNote.TextNoteType,
                        TextNoteMarginParameter);

                noteShift += 2.0 * leftRighMargin * 1.0; ;
                var textNodeUnderlineLength = creationData.Possition.DistanceTo(creationData.TextNodeUnderlineStartPossition);
                // Recorded width is the measured text width × KoefPixelsToFeet, plus twice the
                // type margin, plus the settings offset, plus the underline span ÷ scale. For
                // example, 432 × 1/864 = 0.5, a margin of 0.01 gives 0.52, an offset of 0.01 gives
                // 0.53, and a 1 ft span at scale 50 adds 0.02 for 0.55.
                var result = new TextNoteExtendedInfo(tNote, creationData.TextNodeUnderlineStartPossition, creationData.TextNodeUnderlineDirection, noteShift + creationData.Offset + textNodeUnderlineLength / _view.Scale,
                    creationData.SimplifiedPosition,
                    dim?.DimensionType?.Name, dim,
                     creationData.TextNotePositionType
                );
                // Added before the AboveLine moves, so the stored underline start and direction do
                // not depend on them.
                CreatedTextNotes.Add(result);


                //place text above line
                if (creationData.TextNotePositionType == TextNotePosition.AboveLine)
                {

                    var textOffset = ParameterUtilsAc.GetParameterValueAsDoubleNotNullable(dim.DimensionType,
                          DimensionTextOffsetParameter);

                    // Three moves along verticalDirectionForTextOriginal: out by half the note
                    // height × scale, back by Height × 0.3 × scale/10, then out by the dimension
                    // type's text offset × scale. At scale 50 with Height 0.01 and offset 0.005
                    // these are 0.25, −0.015 and 0.25 ft.
                    tNote.MoveElement(verticalDirectionForTextOriginal * (tNote.Height / 2.0 * _view.Scale), true);

                    var textScale = _view.Scale / 10.0;
                    var fixLinePlacementToOriginal = tNote.Height * .3 * textScale;
                    tNote.MoveElement(verticalDirectionForTextOriginal.Negate() * fixLinePlacementToOriginal, false);

                    tNote.MoveElement(verticalDirectionForTextOriginal * (textOffset * _view.Scale), true);
                }

                return result;
            }
            else
            {
                return null;
            }
        }

        private static void FixWidthToFit(Autodesk.Revit.DB.TextNote tn)=>tn.FixWidthToFit();
    }
}
