/*
 * Runs one interactive marking session for a single category. It builds an element filter, a
 * number source that starts from the document's stored last numbers, and a per-element marker. It
 * then passes elements to the marker one at a time until the supplier runs out or the user stops.
 * Confirmed elements go into a shared list that StartMarking clears first and checks last. The
 * updated last numbers are written back to the document only when that list is non-empty.
 */
namespace GarveDex.Revit.FramingExtensions4D.SortMark.BuisnessLogic.OneByOneMarking.Services
{
    using Autodesk.Revit.DB;
    using GarveDex.CommonControls.UI.DialogService;
    using GarveDex.ElementExtentions;
    using GarveDex.Revit.Extentions.Common.Controls.SortMark.Controllers;
    using GarveDex.Revit.Extentions.Common.Controls.SortMarkClasses;
    using GarveDex.Revit.Extentions.Common.Controls.SortMarkClasses.Config;
    using GarveDex.Revit.Extentions.Common.Controls.SortMarkClasses.Controllers;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows.Forms;
    using System.ComponentModel;

    using GarveDex.ElementUtils.PersistanceUtils;
    using GarveDex.Utilities.Extensions;
    using GarveDex.Revit.Extentions.Common.Controls.SortMarkClasses.MultiConfig;
    using static Ac.Mui.Localization;
    using static GarveDex.Revit.Extentions.Utilities.MessageBoxUtilities;
    using static GarveDex.Revit.FramingExtensions4D.SortMark.BuisnessLogic.OneByOneMarking.Persistance.Schemas.SMOneByOneLastConfigNumberSchema;
    using GarveDex.Common.ValueProviders.Interfaces;
    using GarveDex.Common.Filtering.Interfaces;
    using GarveDex.Common.Filtering.Implementations;
    using GarveDex.Revit.FramingExtensions4D.SortMark.BuisnessLogic.OneByOneMarking.Persistance.Schemas;
    using GarveDex.Revit.FramingExtensions4D.SortMark.BuisnessLogic.OneByOneMarking.Persistance.Schemas.FIlter;
    using GarveDex.Revit.FramingExtensions4D.SortMark.BuisnessLogic.OneByOneMarking.Persistance;
    using GarveDex.Revit.FramingExtensions4D.SortMark.BuisnessLogic.OneByOneMarking.Services.SMNumbers;
    using GarveDex.Revit.FramingExtensions4D.SortMark.BuisnessLogic.OneByOneMarking.Services.Elements;

    public class OneByOneElementMarker
    {
        DocumentContainer _docH;
        IProvider<GeneralElementSchema<SMOneByOneElementNumber>> _elementNumberSchemaProvider;
        IValueProvider<Category, SMConfigRepository> _smConfigsRepositoryProvider;
        ElemenentForMarkingProviderFactory _elementProviderFactory;
        /// <summary>
        /// Both fields are rebuilt on every StartMarking call, and MarkOneByOne depends on them
        /// already being set.
        /// </summary>
        IProvider<Element> _elementForMarkingProvider;
        OneByOneMarker _marker;
        /// <summary>
        /// Holds the elements confirmed with Next in the current run. Its count decides whether
        /// numbers are saved and is reported in the result message.
        /// </summary>
        private List<Element> _sortedElements = new List<Element>();

        public OneByOneElementMarker(DocumentContainer docH, IValueProvider<Category, SMConfigRepository> smConfigsRepositoryProvider, IProvider<GeneralElementSchema<SMOneByOneElementNumber>> elementNumberSchemaProvider)
        {
            _docH = docH;
            _elementNumberSchemaProvider = elementNumberSchemaProvider;
            _smConfigsRepositoryProvider = smConfigsRepositoryProvider;
            _elementProviderFactory = new ElemenentForMarkingProviderFactory(_docH);
        }

        /// <summary>
        /// Returns true only when at least one element was confirmed. An exception is shown as an
        /// error message and makes the method return false.
        /// </summary>
        public bool StartMarking(SMConfig smConfig, Category cat, Element firstElement, List<Element> exludeElements)
        {
            try
            {
                // The list is reused between runs, so it must be emptied before this run's count
                // means anything.
                _sortedElements.Clear();
                var lastSortMarkNumberConfigNumberData = SMOneByOneLastConfigNumberSchema.GetSMOneByOneLastConfigByConfig(_docH.Doc, smConfig, true);
                // The number source starts from the stored last numbers and advances as the marker
                // assigns numbers. Its LastNumbers are copied back only after a run that confirmed
                // something.
                ISMNumberProvider smNumberProvider = new SMNumberProvider(_docH, lastSortMarkNumberConfigNumberData.LastNumbers, "SortMarkGroupID", smConfig.PredefinedParameters.ParameterSortMarkNumber.ID().Value);
                ICompositionFilter<Element> elementSelectionFilter = ConstructElementSelectionFilter(cat, smConfig, lastSortMarkNumberConfigNumberData);
                // Excluded elements are passed by UniqueId. A null exclude list stays null rather
                // than becoming an empty list.
                _elementForMarkingProvider = _elementProviderFactory.Construct(System.Tuple.Create(cat.Id.IntOrLong(), exludeElements?.Select(x => x.UniqueId).ToList(), elementSelectionFilter));

                _marker = new OneByOneMarker(_docH, new MessageDialogService(), _smConfigsRepositoryProvider, smConfig, lastSortMarkNumberConfigNumberData, smNumberProvider, _elementNumberSchemaProvider);
        
                // The preselected element is offered first, but only if it passes the same filter
                // as the supplied elements. It counts only when the user answers Next.
                if (firstElement!=null)
                    if (elementSelectionFilter.Belongs(firstElement))
                        if (_marker.MarkElement(firstElement) == MessageDialogResult.Next)
                            _sortedElements.Add(firstElement);
                             
                MarkOneByOne();

                if (_sortedElements != null && _sortedElements.Count > 0)
                {
                    // The stored counter changes only here, so a run with no confirmations leaves
                    // the saved last numbers as they were.
                    lastSortMarkNumberConfigNumberData.LastNumbers = smNumberProvider.LastNumbers;
                    CreateSMOneByOneLastConfigNumberSchema().Save(_docH.Doc, lastSortMarkNumberConfigNumberData);
                    ShowMessage1(GetString("messageElementProcessedResult", _sortedElements.Count.ToString(), cat.Name, smConfig.PredefinedParameters.ParameterSortMark.InternalDisplayName), MessageBoxIcon.Information);   
                    return true;
                }
                else
                {
                    // The reported count is fixed at "0" because this branch is reached only when
                    // nothing was confirmed.
                    ShowMessage1(GetString("messageNoProceededElements", "0", cat.Name), MessageBoxIcon.Information);
                    return false;
                }
            }
            catch (System.Exception ex)
            {
                ShowMessage1(ex.Message, MessageBoxIcon.Error);
            }
    
            return false;
        }

        /// <summary>
        /// An element is accepted only if it passes both filters. The first checks its stored
        /// configuration data against the config GUID and last-number GUID held in the document.
        /// The second is the sort-mark filter built from every element of the category.
        /// </summary>
        ICompositionFilter<Element> ConstructElementSelectionFilter(Category category, SMConfig smConfig, SMOneByOneLastConfigNumber smConfigData)
        {
            ICompositionFilter<Element> filterSortMarkElements = FilterSortMarkElements.ConstructCompositionFilter(SortMarkCommon.GetElementsByCategory(_docH.Doc, category), smConfig);

            IFilter<Element> filterIfElementBelongsToCOnfiguration = new SMOneByOneElementConfigGuidFilter(_elementNumberSchemaProvider, smConfigData.ConfigurationGUID, smConfigData.LastConfigNumberGUID);
                    
            ICompositionFilter<Element> compositeFilter = new CompositeElementAndFilter<Element>();
            compositeFilter.Filters.Add(filterIfElementBelongsToCOnfiguration);
            compositeFilter.Filters.Add(filterSortMarkElements);
            return compositeFilter;
        }

        /// <summary>
        /// Works as a recursive loop. Each call takes the next element from the supplier. Next
        /// records it and continues, Back continues without recording, and any other answer or a
        /// null element ends the run. Each element handled adds one level of call depth.
        /// </summary>
        void MarkOneByOne()
        {
           
                Element currentElement = _elementForMarkingProvider.Provide();
                if (currentElement!=null)
                {
                    var result = _marker.MarkElement(currentElement);
                    if (result == MessageDialogResult.Next)
                    {
                        _sortedElements.Add(currentElement);
                        MarkOneByOne();
                    }
                    else if (result == MessageDialogResult.Back)
                        MarkOneByOne();
                }
        }
    }
}
