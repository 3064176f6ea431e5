/*
 * Collects and caches per-category elements and parameters from a Revit document, and turns a
 * stored QR or barcode configuration into a QrBarcodeManager. The Set methods configure the
 * element filter, the category predicate, and whether type filters and distinct elements are
 * gathered. Set them before collecting, because they are read only while CollectDataForCategory
 * runs. GetCategory picks a category from the current selection or from a dialog.
 * CollectDataForCategory then gathers that category's elements and parameters.
 * ConvertQrBarcodeConfigToParamInfo reuses or fills the cache before resolving configuration Guids
 * against the collected parameters.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Autodesk.Revit.DB;
using GarveDex.BimCore.Filtering;
using GarveDex.BimCore.Filtering.ElementFilters;
using GarveDex.BimCore.Models.BimElement;
using GarveDex.BimCore.Models.Parameters;
using GarveDex.BimCore.Services.CategoryProviders;
using GarveDex.BimCore.Services.ElementFilterProviders;
using GarveDex.BimCore.Services.ElementIdProviders;
using GarveDex.BimCore.Services.ElementProviders;
using GarveDex.BimCore.Services.Parameters;
using GarveDex.BimCore.Utils;
using GarveDex.BimTreeCore.Models.Categories;
using GarveDex.BimTreeCore.Services.CategoryProviders;
using GarveDex.BimTreeCore.UI.Categories;

using GarveDex.Revit.FramingExtensions4D.SortMark.Dto;

using GarveDex.CommonControls.Filtering.Implementations.Persistance;
using GarveDex.CollectionExtensions;
using GarveDex.Common.DTO;
using GarveDex.Common.Filtering.Implementations;
using GarveDex.Common.Filtering.Interfaces;
using GarveDex.Common.Model;
using GarveDex.Common.UI;
using GarveDex.ElementExtentions;
using GarveDex.Revit.Extentions.Common.Controls.SortMarkClasses.HellperClasses;
using GarveDex.Utilities;
using GarveDex.Utilities.Extensions;

namespace GarveDex.Revit.FramingExtensions4D.SortMark.BuisnessLogic.QrBarcode {

    public class MarkingDataProvider {

        /// <summary>
        /// The cache maps a built-in category to the data collected for it. A dictionary passed to
        /// the constructor is used as is, so callers can share one cache between providers.
        /// </summary>
        public Dictionary<BuiltInCategory, CategoryElementsAndParameters> CachedCategoryAndElements {
            get => _cachedCategoryAndElements;
            set => _cachedCategoryAndElements = value;
        }

        private Dictionary<BuiltInCategory, CategoryElementsAndParameters> _cachedCategoryAndElements = new Dictionary<BuiltInCategory, CategoryElementsAndParameters>();

        /// <summary>
        /// By default every element belongs and every category passes the predicate, until
        /// SetElementsFilter or SetCategoryPredicate replaces them.
        /// </summary>
        private IFilter<Element> _elementsFilter = new EmptyFilter<Element>();
        private Predicate<Category> _categoryPredicate = (category => true);

        private DocumentContainer _docH;

        /// <summary>
        /// Both flags start false, so AvailableTypeFilters and DistinctElements stay unset unless
        /// the matching Set method is called before collection.
        /// </summary>
        private bool _collectAvailableTypeFilters;
        private bool _collectDistinctElements;

        /// <summary>
        /// A null dictionary keeps the empty cache created at the field.
        /// </summary>
        public MarkingDataProvider(DocumentContainer docH, Dictionary<BuiltInCategory, CategoryElementsAndParameters> categoryAndElements) {
            _docH = docH;
            if(categoryAndElements != null) {
                _cachedCategoryAndElements = categoryAndElements;
            }
        }

        /// <summary>
        /// Returns null when the config has no mark parameter or no sort parts. It also returns
        /// null when the category yields no data or any step throws, because every exception is
        /// swallowed here.
        /// </summary>
        public QrBarcodeManager ConvertQrBarcodeConfigToParamInfo(QrBarcodeConfiguration config) {
            QrBarcodeManager manager = null;
            try {
                if(config != null && config.MarkParameter != null && !CollectionUtils.IsNullOrEmptyIList(config.SortMarkParts)) {
                    // The configuration stores the category as a number, and it is cast straight
                    // to BuiltInCategory.
                    var bic = (BuiltInCategory)config.CategoryId;
                    // Collects only on a cache miss and stores only a non-null result. Later
                    // configs for the same category reuse the first collection, including its type
                    // filters and its OnlySelection flag.
                    if(this._cachedCategoryAndElements == null || !this._cachedCategoryAndElements.ContainsKey(bic)) {
                        var catAndParams = CollectDataForCategory(bic);
                        if(catAndParams != null) {
                            this._cachedCategoryAndElements[bic] = catAndParams;
                        }
                    }
                    if(this._cachedCategoryAndElements != null && this._cachedCategoryAndElements.ContainsKey(bic)) {
                        var catAndParamsFin = this._cachedCategoryAndElements[bic];
                        // The filter rules are resolved against AvailableTypeFilters. That list is
                        // filled only if type-filter collection was enabled when this category was
                        // first cached.
                        var filter = FilteringRulesConverterToFilter<Element, Parameter>.ConstructFilter(
                            config.FilterRules, catAndParamsFin.AvailableTypeFilters);
                        // Parameters are matched by Uid equal to the configuration Guid. If the
                        // mark parameter is absent from the collected parameters, no manager is
                        // created.
                        var markParamFin = catAndParamsFin.Parameters.Find(x => x.Uid == config.MarkParameter.Guid);
                        // Each stored part becomes a NumberingPart that keeps its formatting
                        // settings. A part whose Guid is not found gets a null parameter; it still
                        // counts toward the non-empty check below.
                        var sortMarkPartsFin = config.SortMarkParts.Select(x => new NumberingPart<IParamInfo>(
                            catAndParamsFin.Parameters.Find(p => p.Uid == x.Guid),
                            x.Spaces, x.StartNr, x.Prefix, x.Suffix, x.Letters, x.SplitBy, x.TakeMember, x.TakeSymbols, x.RemoveSymbols, x.LineBreak, x.AppendUnits)).ToList();
                        if(markParamFin != null && !CollectionUtils.IsNullOrEmptyIList(sortMarkPartsFin)) {
                            manager = new QrBarcodeManager(_docH, config.Type, markParamFin, sortMarkPartsFin, filter, config.QrDimensions, config.BarcodeDimensions);
                        }
                    }
                }
            } catch(Exception) {
            }
            return manager;
        }

        public void SetElementsFilter(IFilter<Element> elementsFilter) {
            _elementsFilter = elementsFilter;
        }

        public void SetCategoryPredicate(Predicate<Category> categoryPredicate) {
            _categoryPredicate = categoryPredicate;
        }

        public void SetCollectAvailableTypeFilters(bool collectAvailableTypeFilters) {
            _collectAvailableTypeFilters = collectAvailableTypeFilters;
        }

        public void SetCollectDistinctElements(bool collectDistinctElements) {
            _collectDistinctElements = collectDistinctElements;
        }

        /// <summary>
        /// The current selection is read from the provider's own container, while the dialog uses
        /// the docH argument. Returns null when the dialog is cancelled or anything throws.
        /// </summary>
        public Category GetCategory(DocumentContainer docH) {
            Category cat = null;
            try {
                var selectedElements = SelectionUtils.GetValidSelectedElements(_docH.UiDoc).ToList();
                // Only selected elements that pass the element filter count. The category of the
                // first remaining one is used without showing a dialog.
                selectedElements.RemoveAll(x => !_elementsFilter.Belongs(x.E));
                if (!CollectionUtils.IsNullOrEmptyIList(selectedElements)) {
                    cat = selectedElements[0].E.Category;
                } else {
                    // The dialog lists only categories found on model elements that pass both the
                    // category predicate and the element filter. It allows one category and hides
                    // annotation and analytical model categories.
                    var catSelectionVM = CategoriesSelectionWithGroupingViewModel.InitFull(docH, new CategoriesVMProvider(docH, new CategoriesByModelElementsProvider(docH, _categoryPredicate, _elementsFilter)), null, null);
                    catSelectionVM.OnlyOneCategory = true;
                    catSelectionVM.AnnotationCategoriesVisible = false;
                    catSelectionVM.AnalyticalModelCategoriesVisible = false;
                    var catSelectionView = new CategoriesWithGroupingSelectMainView(catSelectionVM) {
                        Title = Ac.Mui.Localization.GetString("globalCaptionSelectCategory")
                    };
                    // Window placement is persisted to the named XML file, so the dialog reopens
                    // where the user left it.
                    catSelectionView.BindWindowSettingsToFile("QRBarcodeGeneratorCatagorySel.xml", true, true);
                    var result = catSelectionView.ShowDialog();
                    if(result.HasValue && result.Value) {
                        // Takes the first selected category. If the list is empty, the resulting
                        // exception is caught and null is returned.
                        cat = (catSelectionView?.DataContext as CategoriesSelectionWithGroupingViewModel)?.SelectedCategories[0];
                    }
                }
            } catch (Exception) {
            }
            return cat;
        }

        public CategoryElementsAndParameters CollectDataForCategory(Category cat, bool fromSelection = false) {
            // Converts the category id to BuiltInCategory and delegates, so both overloads share
            // one collection path.
            return CollectDataForCategory((BuiltInCategory)cat.Id.IntOrLong(), fromSelection);
        }

        /// <summary>
        /// Returns null when no elements or no parameters are found. Unlike the other methods here,
        /// it rethrows exceptions.
        /// </summary>
        public CategoryElementsAndParameters CollectDataForCategory(BuiltInCategory bic, bool fromSelection = false) {
            CategoryElementsAndParameters catAndElements = null;
            try {
                IEnumerable<IBimElement> elements = null;
                bool onlySelection = false;
                if(fromSelection) {
                    var selectedElements = SelectionUtils.GetValidSelectedElements(_docH.ActiveUiDocument).ToList();
                    selectedElements?.RemoveAll(x => !_elementsFilter.Belongs(x.E));
                    // The selection is used only when more than one filtered element remains. With
                    // zero or one element, the method falls back to every element of the category
                    // and OnlySelection stays false.
                    if(!CollectionUtils.IsNullOrEmptyIList(selectedElements) && selectedElements.Count > 1) {
                        elements = selectedElements;
                        onlySelection = true;
                    }
                }
                if(elements == null) {
                    elements = CollectElements(bic);
                }
                if(elements != null && elements.Any()) {
                    var parameters = CollectParameters(elements);
                    if(!CollectionUtils.IsNullOrEmptyIList(parameters)) {
                        catAndElements = new CategoryElementsAndParameters {
                            Bic = bic,
                            Cat = elements.FirstOrDefault().E.Category,
                            Elements = elements,
                            OnlySelection = onlySelection,
                            Parameters = parameters
                        };
                        if(_collectAvailableTypeFilters) {
                            catAndElements.AvailableTypeFilters = new AvailableFiltersByParamInfoProvider(_docH)
                                .Provide(parameters).ToList();
                        }
                        if(_collectDistinctElements) {
                            var elementGuidProvider = new CategoryFamilyAssemblyGroupGuidProvider();
                            // Elements are reduced to one per key from
                            // CategoryFamilyAssemblyGroupGuidProvider, so elements sharing a key
                            // appear once.
                            catAndElements.DistinctElements = elements.DistinctByExt(x => elementGuidProvider.Provide(x))?.ToList();
                        }
                    }
                }
            } catch (Exception) {
                throw;
            }
            return catAndElements;
        }

        /// <summary>
        /// Queries the container's current project documents for elements of the single category
        /// through a CategoryNotTypeElementsFilterProvider. Returns null on failure, which the
        /// caller treats like an empty result.
        /// </summary>
        private IEnumerable<IBimElement> CollectElements(BuiltInCategory bic) {
            IEnumerable<IBimElement> elements = null;
            try {
                elements = new ElementsProviderByCategories(_docH.CurrentProjectDocumentInfos,
                    new CategoryNotTypeElementsFilterProvider(false, null)).Provide(new List<BuiltInCategory>() { bic });
            } catch (Exception) {
            }
            return elements;
        }

        /// <summary>
        /// Returns null if the provider returns null or throws.
        /// </summary>
        public List<IParamInfo> CollectParameters(IEnumerable<IBimElement> items) {
            try {
                return new ParamInfosByElementsProvider(_docH).Provide(items)?.ToList();
            } catch (Exception) {
            }
            return null;
        }

        /// <summary>
        /// Builds the list of targets that an image can be written to. The created-shared-parameter
        /// entry is inserted at index 0. With addByConfig, the by-configuration entry is inserted
        /// at 0 ahead of it, giving for parameters p1 and p2 the order byConfig, createShared, p1,
        /// p2. A null imageParameters makes Select throw before assignment, so null is returned.
        /// </summary>
        public List<DisplayModel<IParamInfo>> CollectWriteToParameters(List<IParamInfo> imageParameters, bool addByConfig) {
            List<DisplayModel<IParamInfo>> displayParameters = null;
            try {
                displayParameters = new List<DisplayModel<IParamInfo>>(imageParameters.Select(x => new DisplayModel<IParamInfo>(x.Uid, x.NameSource, x)));
                var createSharedPartForExistingImageParameters = AdditionalCalculatedParamInfoUtils.ConstructCreateSharedParamParamInfo();
                displayParameters.Insert(0, new DisplayModel<IParamInfo>(createSharedPartForExistingImageParameters.Uid, createSharedPartForExistingImageParameters.Name, createSharedPartForExistingImageParameters));
                if (addByConfig) {
                    var setsPastedImage = AdditionalCalculatedParamInfoUtils.ConstructByConfigurationParamInfo();
                    displayParameters.Insert(0, new DisplayModel<IParamInfo>(setsPastedImage.Uid, setsPastedImage.Name, setsPastedImage));
                }
            } catch (Exception) {
            }
            return displayParameters;
        }

        /// <summary>
        /// An element passes when it has a category and at least one ordered parameter with a
        /// definition whose data type is the image reference spec. The == true comparison turns a
        /// null result from ?.Any into false.
        /// </summary>
        public static IFilter<Element> ConstructImageParameterFilter() {
            return new ElementPredicateFilter(x => {
                if(x?.Category != null && x.GetOrderedParameters()?.Any(p => p.Definition != null 
                    && p.Definition.GetDataType() == SpecTypeId.Reference.Image) == true) {
                    return true;
                }
                return false;
            });
        }

    }

}
