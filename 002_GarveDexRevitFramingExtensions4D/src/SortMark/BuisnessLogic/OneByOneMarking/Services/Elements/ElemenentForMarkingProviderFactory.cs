/*
 * Creates element pickers for one-by-one marking. The factory takes a tuple of category id,
 * previously picked GUIDs and a composition filter. It builds a SelectionFilterForMarkingOneByOne
 * from these and hands it to ElementForMarkingProvider. Each Provide call prompts the user to pick
 * one element in the model through that filter and updates the filter with the pick.
 */
using System;
using System.Collections.Generic;
using GarveDex.Common.Filtering.Interfaces;
using GarveDex.Common.ValueProviders.Interfaces;
using GarveDex.ElementExtentions;
using GarveDex.Repository.Data.Factory.Interfaces;
using GarveDex.Revit.FramingExtensions4D.SortMark.BuisnessLogic.Selection.Filters;
using GarveDex.Utilities;
using GarveDex.Utilities.Extensions;
using Autodesk.Revit.DB;

namespace GarveDex.Revit.FramingExtensions4D.SortMark.BuisnessLogic.OneByOneMarking.Services.Elements
{
    public class ElemenentForMarkingProviderFactory : IFactory<IProvider<Element>, Tuple<long, List<string>, ICompositionFilter<Element>>>
    {
        private DocumentContainer _docH;

        public ElemenentForMarkingProviderFactory(DocumentContainer docH)
        {
            _docH = docH;
        }

        public IProvider<Element> Construct(Tuple<long, List<string>, ICompositionFilter<Element>> categoryAndFilter)
        {
            var selectionFilter = new SelectionFilterForMarkingOneByOne(categoryAndFilter.Item1, categoryAndFilter.Item3);
            // Earlier GUIDs are added only when the list is neither null nor empty. They share the
            // list into which Provide later adds each picked element's UniqueId.
            if (!categoryAndFilter.Item2.IsNullOrEmptyIList()) selectionFilter.AlreadySelectedGuids.AddRange(categoryAndFilter.Item2);
            return new ElementForMarkingProvider(_docH,selectionFilter);
        }
    }

    public class ElementForMarkingProvider : IProvider<Element>
    {
        private DocumentContainer _docH;
        private SelectionFilterForMarkingOneByOne _selectionFilterForMarkingOne;

        public ElementForMarkingProvider(DocumentContainer docH, SelectionFilterForMarkingOneByOne selectionFilterForMarkingOne)
        {
            _docH = docH;
            _selectionFilterForMarkingOne = selectionFilterForMarkingOne;
        }

        /// <summary>
        /// Returns null when nothing is picked. Any exception from the prompt or the updates below
        /// is swallowed and also yields null.
        /// </summary>
        public Element Provide()
        {
            Element result = null;
            try
            {
                result = ElementUtils.SelectionUtils.PromptUserToSelectInModel(_docH.UiDoc, Autodesk.Revit.UI.Selection.ObjectType.Element, _selectionFilterForMarkingOne, Ac.Mui.Localization.GetString("messagePleaseSelectElementForMarking"), true);

                if (result != null)
                {
                    // The filter instance is kept between calls, so recording the pick's UniqueId
                    // and category here carries this state into every later prompt from the same
                    // provider.
                    _selectionFilterForMarkingOne.AlreadySelectedGuids.Add(result.UniqueId);
                    _selectionFilterForMarkingOne.CategoryId = result.Category.Id.IntOrLong();
                }
            }
            catch
            {
            }

            return result;
        }
    }
}
