/*
 * Builds filter view models for Revit elements and their parameters, and loads their state from a
 * persisted filter. Both factory methods create a view model, add an empty filter and select it.
 * They then call FillFilterFields, which replaces the selection with the filter whose Guid matches
 * the persisted one. GetDemoModel also builds parameter filters from the given type parameters
 * through ProvideParameterFilters, which sorts every available filter by name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using GarveDex.Common.Filtering.Interfaces;
using GarveDex.Common.Filtering.Model;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using GarveDex.BimCore.Filtering.FiltersBy;
using GarveDex.CommonControls.Filtering.Implementations.Persistance;
using Autodesk.Revit.DB;


namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.FilterTypes
{
    public class FilterTypesViewModel : FilterVmModel<Element, Parameter, object>
    {
        public FilterTypesViewModel()
        {
        }

        public static FilterTypesViewModel GetDemoModel(Document doc, List<Parameter> allTypeParameters, PersistedFilterWithBooleanOperation filter, bool booleanOperationIsVisible)
        {
            var demoModel = new FilterTypesViewModel();
            // The empty filter is added before the parameter filters, so the name sort in
            // ProvideParameterFilters decides where it ends up, not the insertion order.
            var filterOpening = new EmptyFilterBy<Element, Parameter>();
            demoModel.AvailableFilters.Add(filterOpening);

            ProvideParameterFilters(demoModel, doc, allTypeParameters);

            // FillFilterFields overwrites this selection with the Guid match. List.Find yields
            // null when nothing matches.
            demoModel.CurrentFilter = filterOpening;

            FillFilterFields(demoModel, filter, booleanOperationIsVisible);

            return demoModel;
        }

        public static FilterTypesViewModel GetFilterModel(List<IFilterBy<Element, Parameter, object>> availableFilters, PersistedFilterWithBooleanOperation filter, bool booleanOperationIsVisible)
        {
            var demoModel = new FilterTypesViewModel();
            var filterOpening = new EmptyFilterBy<Element, Parameter>();
            demoModel.AvailableFilters = availableFilters;
            demoModel.AvailableFilters.Add(filterOpening);

            demoModel.CurrentFilter = filterOpening;

            FillFilterFields(demoModel, filter, booleanOperationIsVisible);

            return demoModel;
        }



        public static void FillFilterFields(FilterTypesViewModel demoModel, PersistedFilterWithBooleanOperation filter, bool booleanOperationIsVisible)
        {
            // Both lookups go by Guid, and each gives null when the persisted Guid is not in the
            // list.
            demoModel.CurrentFilter = demoModel.AvailableFilters.Find(x => x.Guid == filter.FilterByGuid);
            demoModel.CurrentCriteria =
                demoModel.AvailableCriterias.Find(x => x.Guid == filter.FilterCriteriaGuid);
            
            var criteriaValue = filter.Criteria;
            // A stored API value takes priority over the plain Criteria text. If there is no
            // current filter or no converter, the null-conditional chain makes the search term
            // null.
            if (filter.CriteriaApi != null)
            {
                criteriaValue = demoModel.CurrentFilter?.CriteriaValueConverterFromApi?.Convert(filter.CriteriaApi, true).ToString();
            }
            demoModel.CurrentSearchTerm = criteriaValue;
            demoModel.CurrentBooleanOperation = filter.BooleanOperation;

            // This only ever collapses the control. When true, the visibility is left as the base
            // class set it.
            if (!booleanOperationIsVisible)
            {
                demoModel.BooleanOperationVisibility = Visibility.Collapsed;
            }
        }
        public static void ProvideParameterFilters(FilterVmModel<Element, Parameter, object> viewModel, Document doc, List<Parameter> allTypeParameters)
        {
            foreach (var p in allTypeParameters)
            {
                // Parameters that the factory rejects are skipped and get no filter entry.
                if (ElementFilterByFactory.IsValidParameterForFiltering(p))
                {
                    viewModel.AvailableFilters.Add(ElementFilterByFactory.GetParameterFilter(p, doc, false));
                }
            }

            // OrderBy is stable, so filters with equal names keep their insertion order.
            viewModel.AvailableFilters = viewModel.AvailableFilters.OrderBy(x => x.Name).ToList();
        }
    }
}
