/*
 * Hands out, per measure configuration, the factory that turns a set of view elements into a
 * SystemMeasurementInfo. Each Create call builds a new SystemMeasurementInfoFactoryByConfiguration
 * bound to that configuration and to the parameter filters, document provider and view provider
 * given at construction. The providers are only read when the returned factory runs, so it always
 * works on the document and view current at that time.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using GarveDex.Common.ValueProviders.Interfaces;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Factories.Helpers;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.DTOs;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using GarveDex.Revit.FramingDimensioning.Common.Factories;
using GarveDex.Revit.FramingDimensioning.DataAccess.Repositories;

namespace GarveDex.Revit.FramingDimensioning.BusinessLogic.Factories
{
    /// <summary>
    /// Gives, for a configuration, what it measures of a set of elements in the view.
    /// </summary>
    public class ElementMeasureBuilderByConfigurationFactory : IFactory<IFactory<SystemMeasurementInfo, IEnumerable<ElementOrLinkedElement>>, MeasureConfiguration>
    {
        /// <summary>
        /// Passed on to every built factory together with the two providers.
        /// </summary>
        private readonly ISmartDimensionsAvailableParameterFilters _parameters;
        private readonly IProvider<Document> _docProvider;
        private readonly IProvider<View> _viewProvider;

        public ElementMeasureBuilderByConfigurationFactory(MeasureGroupRepository measureGroups, ISmartDimensionsAvailableParameterFilters parameters,
            IProvider<Document> docProvider, IProvider<View> viewProvider)
        {
            _parameters = parameters;
            _docProvider = docProvider;
            _viewProvider = viewProvider;
        }

        /// <summary>
        /// Nothing is cached, so two calls with the same configuration give two separate factories.
        /// </summary>
        public IFactory<SystemMeasurementInfo, IEnumerable<ElementOrLinkedElement>> Create(MeasureConfiguration configuration)
        {
            return new SystemMeasurementInfoFactoryByConfiguration(configuration, _docProvider, _viewProvider, _parameters);
        }
    }
}
