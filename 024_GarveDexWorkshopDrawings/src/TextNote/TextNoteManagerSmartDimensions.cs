/*
 * Builds dimension text notes whose text comes from a TextNoteFormulaEvaluator, then places them
 * with one fixed ITextNotePossitionStrategy through the base TextNoteManager, so each created note
 * also lands in CreatedTextNotes. The evaluator receives the rule category and group given at
 * construction. It also receives a callback that picks which elements of a dimension are counted,
 * supplied by GetElementsInDimensionForCountPurposes.
 */
using GarveDex.CollectionExtensions;
using GarveDex.WorkshopDrawings.Model;
using GarveDex.WorkshopDrawings.TextNote.TextNoteFormula;
using GarveDex.WorkshopDrawings.TextNote.TextNotePossition;
using Autodesk.Revit.DB;
using GarveDex.ElementUtils;
using GarveDex.WorkshopDrawings.TextNote.Persistance;

namespace GarveDex.WorkshopDrawings.TextNote
{

    public class TextNoteManagerSmartDimensions: TextNoteManager
    {
        private readonly TextNoteFormulaEvaluator _textNoteFormulaEvaluator;
        private readonly long _ruleCategory;
        private readonly int _ruleGroupId;
        private ITextNotePossitionStrategy _textNotePositionStrategy;

        public TextNoteManagerSmartDimensions(FourBoundingPlanes boundingPlanes, TextNoteType tnType, View view, TextNoteFormulaEvaluator textNoteFormulaEvaluator,
            long ruleCategory, int ruleGroupId,
            ITextNotePossitionStrategy textNotePositionStrategy) : base(tnType, view)
        {
            _textNotePositionStrategy = textNotePositionStrategy;
            _ruleGroupId = ruleGroupId;
            _ruleCategory = ruleCategory;
            _textNoteFormulaEvaluator = textNoteFormulaEvaluator;
        }


        /// <summary>
        /// Passes !isTotal as the evaluator's last argument. Returns null and creates nothing when
        /// the evaluated comment is null, empty or whitespace.
        /// </summary>
        public TextNoteExtendedInfo? CreateTextNotesSmartDimensions(Dimension dimension, PositionType simplifiedPosition,
             TextNoteFormula.TextNoteFormula? formula, TextNoteText textNoteText, TextNoteGeneralSettings settingsBase,
            bool isTotal)
        {
            var dimensionComment = _textNoteFormulaEvaluator.GetDimensionComment(dimension, formula, textNoteText,
                c =>
                    TextNoteManagerSmartDimensions.GetElementsInDimensionForCountPurposes(c),
                _ruleCategory, _ruleGroupId, !isTotal);


            if (!string.IsNullOrWhiteSpace(dimensionComment))
            {
                return CreateTextNote(dimension, simplifiedPosition, dimensionComment,
                    _textNotePositionStrategy, settingsBase);
            }

            return null;
        }


        /// <summary>
        /// Passes no main element, so the first-and-last trimming branch is the one taken.
        /// </summary>
        public static List<Element> GetElementsInDimensionForCountPurposes(Dimension dim)
        {
            return GetElementsInDimensionForCountPurposes(dim, null);
        }

        public static List<Element> GetElementsInDimensionForCountPurposes(Dimension dim, Element? mainElement)
        {
            var result = dim.GetElements();
            // With exactly two elements and a main element given, only elements with the main
            // element's Id are removed. Otherwise the first and then the last element are dropped
            // while more than one remains: 5 elements leave the middle 3, 2 leave the second, and
            // 1 stays.
            if (result.Count == 2 && mainElement != null)
            {
                result.RemoveAll(x => x.Id == mainElement.Id);
            }
            else
            {
                if (result.Count > 1)
                {
                    result.RemoveAt(0);
                }

                if (result.Count > 1)
                {
                    result.RemoveAt(result.Count - 1);
                }
            }

            // Duplicate ids collapse after trimming, so an element referenced twice is counted
            // once.
            return result.DistinctByExt(x => x.Id).ToList();
        }
    }
}
