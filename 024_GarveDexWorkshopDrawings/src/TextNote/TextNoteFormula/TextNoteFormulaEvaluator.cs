/*
 * Builds the text of a dimension's text note from a TextNoteFormula, appending each selected
 * item's Prefix, then a value, then its Suffix. The class only orders and joins the pieces.
 * Parameter lookup, measured-element counting and group ids come in as delegates at construction,
 * and the elements to count are supplied on each call. Quantity becomes a count, DimensionName
 * becomes the note's own text, and DimensionComment becomes a parameter value read from one
 * element chosen by GetElementToEvaluate.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarveDex.ElementUtils;
using GarveDex.Utilities.Extensions;
using GarveDex.WorkshopDrawings.Features.TextNoteFormula;
using Autodesk.Revit.DB;

namespace GarveDex.WorkshopDrawings.TextNote.TextNoteFormula;

public class TextNoteFormulaEvaluator
{
  private readonly Func<string, Element, object> _elementParameterEvaluator;

  /// <summary>
  /// Receives the dimension and the raw element count and returns the count to print; when this is
  /// null the raw count is printed unchanged.
  /// </summary>
  private readonly Func<Dimension, int, int>
    _measuredElementCountInDimension;

  private readonly Func<Element, int>
    _getGroupId;

  public TextNoteFormulaEvaluator(
    Func<string, Element, object>
      elementParameterEvaluator,
    Func<Dimension, int, int>
      measuredElementCountInDimension,
    Func<Element, int>
      getGroupId)
  {
    _elementParameterEvaluator = elementParameterEvaluator;
    _measuredElementCountInDimension = measuredElementCountInDimension;
    _getGroupId = getGroupId;
  }

  public string GetDimensionComment(
    Dimension dimension,
    TextNoteFormula formula,
    TextNoteText textNoteText,
    Func<Dimension, List<Element>> elementsInDimensionForCountPurposes,
    long ruleCategoryId,
    int ruleGroupId,
    bool evaluateQuantity = true)
  {
    var comment = "";
    try
    {
      var elementsInDimension = elementsInDimensionForCountPurposes.Invoke(dimension);

      foreach (var exp in formula.SelectedItems)
      {
        // When evaluateQuantity is false, Quantity and DimensionComment items add nothing, not
        // even their prefix or suffix, so only DimensionName pieces remain.
        var isSkipable =
          !evaluateQuantity && exp.Parameter == DimensionMarkMajorItemType.Quantity ||
          !evaluateQuantity && exp.Parameter == DimensionMarkMajorItemType.DimensionComment;
        if (!isSkipable)
          comment += exp.Prefix;

        switch (exp.Parameter)
        {
          case DimensionMarkMajorItemType.Quantity:
            if (evaluateQuantity)
              comment += EvaluateQuantity(dimension, elementsInDimension);
            break;
          case DimensionMarkMajorItemType.DimensionName:
            comment += textNoteText.Text;
            break;
          case DimensionMarkMajorItemType.DimensionComment:
            if (evaluateQuantity)
            {
              // The elements for the comment come from DimensionUtils.GetElements, which is a
              // separate source from the list used for Quantity.
              var elementForTextnote = DimensionUtils.GetElements(dimension);
              comment += EvaluateTextNoteParameter(textNoteText, elementForTextnote, ruleCategoryId, ruleGroupId);
            }

            break;
        }

        if (!isSkipable)
          comment += exp.Suffix;
      }
    }
    catch
    {
      // иначе в основных планах выдает ошибку при построении
    }

    // If any step throws, the exception is swallowed and the text built up to that point is
    // returned. That text may end in a prefix that has no value after it.
    return comment;
  }

  private string EvaluateQuantity(Dimension dim, List<Element> elementsInDimension)
  {
    if (_measuredElementCountInDimension != null)
      return _measuredElementCountInDimension
        .Invoke(dim, elementsInDimension.Count).ToString();

    // With no count delegate the raw count is printed; for example, 4 elements give "4".
    return elementsInDimension.Count.ToString();
  }

  private string EvaluateTextNoteParameter(TextNoteText textNoteText,
    List<Element> elementsInDimension, long ruleCategoryId = -1, int ruleGroupId = -1)
  {
    var elementForTextNote =
      GetElementToEvaluate(elementsInDimension, ruleCategoryId, ruleGroupId, _getGroupId);
    var evaluatedParameter = _elementParameterEvaluator.Invoke(textNoteText.Parameter.Id, elementForTextNote);

    // A Material prints its Name, any other value uses ToString, and a null value gives an empty
    // string.
    if (evaluatedParameter != null)
      return evaluatedParameter is Material material ? material.Name : evaluatedParameter.ToString();
    return string.Empty;
  }

  public static Element GetElementToEvaluate(
    List<Element> elementsInDimension,
    long ruleCategoryId,
    int ruleGroupId,
    Func<Element, int> getGroupId)
  {
    // An empty list yields null here. A single element is returned at once, whatever the rule ids.
    var res = elementsInDimension.FirstOrDefault();

    if (elementsInDimension.Count == 1)
      return res;

    // Both rule ids at -1 means no rule applies, so the first element stays chosen.
    if (ruleCategoryId != -1 || ruleGroupId != -1)
    {
      // If nothing matches below, lists of three or more fall back to the second element and
      // shorter lists to the first.
      if (elementsInDimension.Count > 2)
        res = elementsInDimension[1];
      try
      {
        // An element matches if its category id equals ruleCategoryId or its group id equals
        // ruleGroupId. If this filter throws, the earlier pick stays.
        var foundedElements = elementsInDimension.FindAll(x =>
          x.Category?.Id.IntOrLong() == ruleCategoryId || getGroupId.Invoke(x) == ruleGroupId);

        if (foundedElements != null && foundedElements.Any())
        {
          // The pick among matches depends on how many there are: one or two matches give the
          // first, three give the second, and four or more give the third. For example, five
          // matches yield foundedElements[2].
          res = foundedElements.FirstOrDefault();
          if (foundedElements.Count > 2)
            res = foundedElements[1];
          if (foundedElements.Count > 3)
            res = foundedElements[2];
        }
      }
      catch
      {
      }
    }

    return res;
  }
}
