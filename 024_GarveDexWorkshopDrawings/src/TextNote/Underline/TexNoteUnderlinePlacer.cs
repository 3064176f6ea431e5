/*
 * Draws detail-line underlines under text notes recorded by TextNoteManager, grouping notes by
 * side so that every note on one side gets a line of the same length. CreateTextNoteLines asks
 * GetNeededUnderlinePositions which sides to handle, then draws and styles the lines. It returns
 * them together with every note's element, so the caller gets all created elements in one list.
 * Line lengths come from each note's recorded TextNoteWidth multiplied by the view scale.
 */
using System.Diagnostics.CodeAnalysis;
using Autodesk.Revit.Creation;
using Autodesk.Revit.DB;

using GarveDex.Geometry;
using GarveDex.WorkshopDrawings.TextNote.Persistance;
using GarveDex.WorkshopDrawings.TextNote.Settings.Model;

namespace GarveDex.WorkshopDrawings.TextNote.Underline
{
    public class TexNoteUnderlinePlacer
    {
        private readonly View _view;
        private readonly TextNoteAnnotationSettings _settings;
        private readonly List<TextNoteExtendedInfo> _createdTextNotes;
        private readonly IDetailLineStyleSetter _detailLineStyleSetter;

        /// <summary>
        /// Places lines for text notes on the specified view for the provided settings. You can set detail line style name in <see cref="TextNoteExtendedInfo"/>.
        /// </summary>
        /// <param name="view"></param>
        /// <param name="settings"></param>
        /// <param name="createdTextNotes"></param>
        /// <param name="detailLineStyleSetter"></param>
        public TexNoteUnderlinePlacer(View view, TextNoteAnnotationSettings settings, List<TextNoteExtendedInfo> createdTextNotes, IDetailLineStyleSetter detailLineStyleSetter)
        {
            _view = view;
            _settings = settings;
            _createdTextNotes = createdTextNotes;
            _detailLineStyleSetter = detailLineStyleSetter;
        }

        public List<Element> CreateTextNoteLines()
        {
            // Holds lines in creation order; the text notes are appended after all lines.
            var lastCreated = new List<Element>();
            try
            {
                // When underlines are off, no lines are drawn and only the notes are returned.
                if (_settings.IsUnderlines())
                {
                    var horisontalHeight = 0.0071065405080592685; // appropriate on scale 50 vs 20
                    foreach (var position in GetNeededUnderlinePositions())
                    {
                        // MiddleVertical and MiddleHorizontal are never requested, so notes at
                        // those positions get no line.
                        var notesForUnderlining = _createdTextNotes.FindAll(x => x.SimplifiedPosition == position);


                        if (notesForUnderlining.Count > 0)
                        {
                            // Every note in the group uses the widest note's width, reduced by
                            // horisontalHeight and then scaled. With widths 0.55 and 0.40 at scale
                            // 50, both lines get (0.55 − horisontalHeight) × 50 ft.
                            var maxLength = notesForUnderlining.Max(x => x.TextNoteWidth);
                            maxLength = maxLength - 1 * horisontalHeight;

                            foreach (var textNoteLine in notesForUnderlining)
                            {
                                // An exception for one note skips only that note's line; one
                                // caught by the outer handler stops the remaining groups, but the
                                // notes are still returned.
                                try
                                {
                                    var pointOne = textNoteLine.DimensionOrigin;
                                    // The line starts at DimensionOrigin and runs along
                                    // TextNoteLineDirection; when ClosestDimensionEndPoint is set
                                    // it is passed to LengthenLineToPoint.
                                    var pointTwo = textNoteLine.DimensionOrigin + textNoteLine.TextNoteLineDirection *
                                        maxLength * _view.Scale;


                                    var line = LineUtils.NewLineBound(pointOne, pointTwo);
                                    if (textNoteLine.ClosestDimensionEndPoint != null)
                                    {
                                        line = line.LengthenLineToPoint(textNoteLine.ClosestDimensionEndPoint);
                                    }

                                    var crLine = _view.Document.Create.NewDetailCurve(_view, line);

                                    if (crLine != null)
                                    {
                                        // The style is looked up by the note's dimension type
                                        // name. It is applied only when the document has a line
                                        // style of that name and the curve lists it among its
                                        // allowed styles.
                                        _detailLineStyleSetter.SetDetailLineStyleIfNeeded(crLine, textNoteLine.TextNotedDimensionTypeName);

                                        lastCreated.Add(crLine);
                                    }
                                }
                                catch
                                {
                                    // ignored
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
                // ignored
            }

            // Appended even when drawing was skipped or failed.
            lastCreated.AddRange(_createdTextNotes.Select(x => x.TNote).ToList());

            return lastCreated;
        }

        /// <summary>
        /// Join-corners mode returns all four sides, whatever the underline flags say. Otherwise
        /// each flagged side is added in Top, Bottom, Left, Right order, and the list stays empty
        /// when underlines are off or IsPlaceUnderlines is false.
        /// </summary>
        private List<PositionType> GetNeededUnderlinePositions()
        {
            List<PositionType> result = new List<PositionType>();

            if (_settings.IsJoinCorners())
            {
                result = new List<PositionType>() { PositionType.Top, PositionType.Bottom, PositionType.Left, PositionType.Right };
            }
            else if (_settings.IsUnderlines() && _settings.UnderlineSettings.IsPlaceUnderlines())
            {
                if (_settings.UnderlineSettings.Top)
                {
                    result.Add(PositionType.Top);
                }

                if (_settings.UnderlineSettings.Bottom)
                {
                    result.Add(PositionType.Bottom);
                }

                if (_settings.UnderlineSettings.Left)
                {
                    result.Add(PositionType.Left);
                }

                if (_settings.UnderlineSettings.Right)
                {
                    result.Add(PositionType.Right);
                }
            }

            return result;
        }
    }
}
