/*
 * Places a Revit IndependentTag next to a linear dimension so that it stands in for a text note,
 * and logs the note's layout for later steps. CreateTagAsTextNote derives the anchor point, note
 * line direction, alignment and rotation from the position strategy and the settings.
 * CreateTextNote then picks the tag orientation and the element to tag, and CreateTag creates the
 * tag, shifts it and appends a TextNoteExtendedInfo to CreatedTextNotes. The tagged element comes
 * from a rule filter on category or group, or, when both rule ids are -1, from the dimension's
 * references without its two ends.
 */
using Autodesk.Revit.DB;
using GarveDex.CollectionExtensions;
using GarveDex.ElementUtils;
using GarveDex;
using GarveDex.Geometry;
using GarveDex.Revit.Extentions;
using GarveDex.Utilities;
using GarveDex.Utilities.Extensions;
using GarveDex.WorkshopDrawings.Model;
using GarveDex.WorkshopDrawings.TextNote;
using GarveDex.WorkshopDrawings.TextNote.Persistance;
using GarveDex.WorkshopDrawings.TextNote.TextNotePossition;
using System;
using System.Collections.Generic;
using System.Linq;

namespace GarveDex.WorkshopDrawings.Tag.TagAsTextNote
{
    public class TagAsTextNoteManager
    {
        /// <summary>
        /// When this and _ruleGroupId are both -1, no rule filter is applied when choosing the
        /// element to tag.
        /// </summary>
        readonly long _ruleCategory;
        readonly int _ruleGroupId;
        readonly View _view;

        public readonly ITextNotePossitionStrategy _tagPositionStrategy;
        FourBoundingPlanes _boundingPlanes;
        TextNoteGeneralSettingsBase _settings;
        /// <summary>
        /// Gives the group id that is compared with _ruleGroupId; an exception from it is swallowed
        /// by the filter.
        /// </summary>
        readonly Func<Element, int> _getGroupId;
        /// <summary>
        /// Grows by one entry per measured tag and is never cleared here, so it accumulates over
        /// every call on this instance.
        /// </summary>
        public List<TextNoteExtendedInfo> CreatedTextNotes = new List<TextNoteExtendedInfo>();

        public TagAsTextNoteManager(FourBoundingPlanes boundingPlanes, View view, TextNoteGeneralSettingsBase settings, ITextNotePossitionStrategy tagPositionStrategy, long ruleCategory, int ruleGroupId, Func<Element, int> getGroupId)
        {
            _settings = settings;
            _boundingPlanes = boundingPlanes;
            _view = view;
            _ruleGroupId = ruleGroupId;
            _ruleCategory = ruleCategory;
            _tagPositionStrategy = tagPositionStrategy;
            _getGroupId = getGroupId;
        }

        /// <summary>
        /// Returns the created tag, or null when no element is chosen or tag creation throws. The
        /// anchor is pushed along the note line by the settings offset times the view scale: for
        /// example, Offset 0.01 at scale 50 moves it 0.5. With no settings or a zero offset it
        /// stays where the strategy put it.
        /// </summary>
        public IndependentTag CreateTagAsTextNote(Dimension dimension, PositionType simplifiedPosition, FamilySymbol tagSymbol)
        {
            var isHorizontal = IsHorizontal(dimension);
            XYZ verticalDirection = _tagPositionStrategy.GetTextNoteLineDirection(simplifiedPosition);
            XYZ verticalDirectionForTextNote = _view.UpDirection;

            if (!isHorizontal)
            {
                verticalDirectionForTextNote = _view.RightDirection.Negate();
            }
            XYZ textPositionOrigin = _tagPositionStrategy.GetTextNotePositionOrigin(dimension, simplifiedPosition);

            double offset = 0d;

            if (_settings != null)
            {
                offset = _settings.Offset;
                if (!offset.IsZero())
                {
                    textPositionOrigin += verticalDirection * (offset * _view.Scale);
                }
            }

            double verticalRotation = 0d;
            if (!isHorizontal)
            {
                verticalRotation = Math.PI / 2;
            }

            // Offset is zero because the settings offset is already folded into Possition, so it
            // adds nothing to the width recorded in CreateTag; without settings the position type
            // is the enum default.
            var creationData = new TextNoteCreationData()
            {
                Possition = textPositionOrigin,
                TextNodeUnderlineStartPossition = _tagPositionStrategy.TextNodeUnderlineStartPossition(dimension, simplifiedPosition),
                TextNodeUnderlineDirection = verticalDirection,
                Offset = 0d,
                Text = string.Empty,
                SimplifiedPosition = simplifiedPosition,
                Alignment = _tagPositionStrategy.GetTextNoteTextAlignment(simplifiedPosition),
                Rotation = verticalRotation,
                TextNotePositionType = _settings?.TextNotePositionType ?? default(TextNotePosition),
            };
            return CreateTextNote(creationData, _view, tagSymbol, verticalDirectionForTextNote, dimension);
        }

        /// <summary>
        /// Tags by category without a leader at creationData.Possition, horizontally for horizontal
        /// dimensions and vertically otherwise.
        /// </summary>
        public IndependentTag CreateTextNote(TextNoteCreationData creationData, View view, FamilySymbol tagType, XYZ verticalDirectionForTextOriginal, Dimension dim)
        {
            var doc = view.Document;
            var tagMode = TagMode.TM_ADDBY_CATEGORY;

            var isHorizontal = IsHorizontal(dim);
            var tagOrientation = TagOrientation.Vertical;
            if (isHorizontal) tagOrientation = TagOrientation.Horizontal;
            var el = GetElementToEvaluate(dim, _ruleCategory, _ruleGroupId);
            return CreateTag(doc, view, tagMode, false, tagOrientation, tagType, el, creationData.Possition, dim, creationData);
        }

        /// <summary>
        /// Any exception inside is swallowed; a tag created before the failure is still returned,
        /// otherwise null.
        /// </summary>
        IndependentTag CreateTag(Document doc, View currentView, TagMode tagMode, bool useLeader, TagOrientation tagOrientation,
    FamilySymbol tagSymbol, Element element, XYZ point, Dimension dim, TextNoteCreationData creationData)
        {
            IndependentTag tag = null;

            if (point != null && element != null)
            {
                try
                {
                    tag = IndependentTagUtils.CreateTag(doc, currentView, element, useLeader, tagMode, tagOrientation, point);

                    if (useLeader)
                    {
                        tag.TagHeadPosition = point + currentView.RightDirection.Negate() * 1;
                    }

                    if (tagSymbol != null)
                    {
                        tag.ChangeTypeId(tagSymbol.Id);
                    }
                    if (tag != null)
                    {
                        // The larger of the extents along the view's up and right axes is taken as
                        // the note width, whichever way the tag reads. For example, a 2.0 by 0.5
                        // box gives 2.0, and the next step moves the tag 1.0 along the note line.
                        var boundingBox = tag.get_BoundingBox(currentView);
                        var maxTextNoteWidth = DoubleUtilities.GetMax(boundingBox.Min.GetDistance(boundingBox.Max, currentView.UpDirection),
                            boundingBox.Min.GetDistance(boundingBox.Max, currentView.RightDirection));

                        var lineDir = _tagPositionStrategy.GetTextNoteLineDirection(creationData.SimplifiedPosition);

                        tag.MoveElement(lineDir * maxTextNoteWidth / 2, true);

                        // The recorded width is the note width plus Offset plus the
                        // anchor-to-underline-start distance divided by the view scale, for
                        // example 2.0 + 0 + 1.0 / 50 = 2.02. The entry has no TNote, and its type
                        // name is null when the dimension or its type is null.
                        var length = creationData.Possition.DistanceTo(creationData.TextNodeUnderlineStartPossition);
                        CreatedTextNotes.Add(new TextNoteExtendedInfo(null, creationData.TextNodeUnderlineStartPossition, creationData.TextNodeUnderlineDirection,
                            maxTextNoteWidth + creationData.Offset + length / _view.Scale, creationData.SimplifiedPosition, dim?.DimensionType?.Name, null, creationData.TextNotePositionType));

                        // For AboveLine notes the tag is then lifted by half its smaller extent:
                        // up for horizontal tags and along the negated right direction for
                        // vertical ones, so 0.5 gives 0.25. This happens after logging, so the
                        // entry does not include it.
                        if (creationData.TextNotePositionType == TextNotePosition.AboveLine)
                        {
                            var minTextNoteWidth = DoubleUtilities.GetMin(boundingBox.Min.GetDistance(boundingBox.Max, currentView.UpDirection),
                            boundingBox.Min.GetDistance(boundingBox.Max, currentView.RightDirection));
                            var offsetDir = currentView.RightDirection.Negate();
                            if (tagOrientation == TagOrientation.Horizontal)
                                offsetDir = currentView.UpDirection;
                            tag.MoveElement(offsetDir * (minTextNoteWidth / 2), true);
                        }
                    }
                }
                catch
                {
                }
            }
            return tag;
        }

        /// <summary>
        /// With a rule set, every distinct element of the dimension is a candidate; otherwise only
        /// the interior references are, so end references are not tagged.
        /// </summary>
        Element GetElementToEvaluate(Dimension dim, long ruleCategoryId, long ruleGroupId)
        {
            if (ruleCategoryId != -1 || ruleGroupId != -1)
                return GetElementToEvaluate(dim.GetElements().DistinctByExt(x => x.Id).ToList(), ruleCategoryId, ruleGroupId);

            return GetElementToEvaluate(GetElementsInDimensionForCountPurposes(dim), ruleCategoryId, ruleGroupId);
        }

        /// <summary>
        /// A single element is returned as is, two elements give the first, and three or more give
        /// the second. A rule overrides this with the elements matching by category id or group id:
        /// the first match, the second from three matches, the third from four, so five matches
        /// give index 2. No matches or an empty list give null and so no tag; an exception in the
        /// filter keeps the positional pick.
        /// </summary>
        Element GetElementToEvaluate(List<Element> elementsInDimension, long ruleCategoryId, long ruleGroupId)
        {
            Element el = elementsInDimension.FirstOrDefault();
            if (elementsInDimension.Count == 1)
                return el;

            if (elementsInDimension.Count > 2)
                el = elementsInDimension[1];

            if (ruleCategoryId != -1 || ruleGroupId != -1)
                try
                {
                    var elements = elementsInDimension.FindAll(x => x.Category?.Id?.IntOrLong() == ruleCategoryId || _getGroupId(x) == ruleGroupId);
                    if (elements != null)
                    {
                        el = elements.FirstOrDefault();
                        if (elements.Count > 2)
                            el = elements[1];
                        if (elements.Count > 3)
                            el = elements[2];
                    }
                }
                catch { }

            return el;
        }

        static XYZ GetPointForTag(Element element)
        {
            try
            {
                if (element != null)
                {
                    var dimPoint = element.GelLocationMiddlePoint();
                    if (dimPoint != null)
                        return dimPoint;

                    if (element.Location != null || (element.Category != null && element.Category.Id.IntOrLong() == (long)BuiltInCategory.OST_Parts))
                    {
                        var bbMidP = element.GetBoundingBoxMidPoint();
                        if (bbMidP != null)
                            return bbMidP;
                        return element.GelLocationMiddlePoint();
                    }
                }
            }
            catch { }
            return null;
        }

        /// <summary>
        /// False when IsVectorsEqualAnySide matches the dimension line with the view's up
        /// direction; requires the dimension's curve to be a Line.
        /// </summary>
        bool IsHorizontal(Dimension dimension)
        {
            return !(_view.UpDirection).IsVectorsEqualAnySide((dimension.Curve as Line).Direction);
        }


        public static List<Element> GetElementsInDimensionForCountPurposes(Dimension dim)
        {
            return GetElementsInDimensionForCountPurposes(dim, null);
        }

        /// <summary>
        /// With exactly two elements and a main element, only the main one is removed. Otherwise
        /// the first and then the last are dropped while more than one remains, and duplicates by
        /// id are removed. For example, [A,B,B,C] gives [B,B] and then [B], [A,B] gives [B], and
        /// [A] stays [A].
        /// </summary>
        public static List<Element> GetElementsInDimensionForCountPurposes(Dimension dim, Element mainElement)
        {
            List<Element> elementsInDimension = dim.GetElements();

            if (elementsInDimension.Count == 2 && mainElement != null)
                elementsInDimension.RemoveAll(x => x.Id == mainElement.Id);
            else
            {
                if (elementsInDimension.Count > 1) elementsInDimension.RemoveAt(0);
                if (elementsInDimension.Count > 1) elementsInDimension.RemoveAt(elementsInDimension.Count - 1);
            }
            return elementsInDimension.DistinctByExt(x => x.Id).ToList();
        }
    }
}
