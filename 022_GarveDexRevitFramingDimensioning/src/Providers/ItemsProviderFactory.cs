/*
 * Builds the ItemsProvider for the active document and view: each repository, provider and
 * measurer is created once here and shared by the commands that use it. When the configuration
 * folder does not exist, the configuration and settings repositories are null and the location and
 * last configuration name providers hold null, while the view-based repositories and the measurer
 * are still created.
 */
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using GarveDex.Common.ValueProviders.Implementations;
using GarveDex.Repository.Configuration;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Application;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Factories;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Measure.ElementMeasurers;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Providers;
using GarveDex.Revit.FramingDimensioning.Common.Factories;
using GarveDex.Revit.FramingDimensioning.Common.Messaging;
using GarveDex.Revit.FramingDimensioning.DataAccess.ConfigurationRepositories;
using GarveDex.Revit.FramingDimensioning.DataAccess.DimensionRepositories;
using GarveDex.Revit.FramingDimensioning.DataAccess.Repositories;

namespace GarveDex.Revit.FramingDimensioning.Plugin.Providers
{
    public static class ItemsProviderFactory
    {
        /// <param name="configurationPath">The folder of the configurations; where it does not exist, the commands have no configurations.</param>
        public static ItemsProvider Create(UIApplication uiApp, string configurationPath)
        {
            UIDocument uiDoc = uiApp.ActiveUIDocument;
            Document doc = uiDoc.Document;
            var viewProvider = new ActiveViewProvider(uiDoc);
            // Directory.Exists is also false for a null or empty path, so such a path ends in the
            // null location.
            string location = Directory.Exists(configurationPath) ? configurationPath : null;
            // One repository instance serves as both MeasureConfigRepository and
            // AvailableConfigurationRepository, so the two always see the same configurations.
            var configurations = location == null ? null : SmartDimensionConfigurationRepository.GetRepository(doc, location);
            var appSettings = location == null ? null : new ConfigurationFileRepository<AppSettings>(location);
            // This one filters repository feeds the measure group repository, the builder factory
            // and ParametersProvider alike; its available parameters come from an
            // EmptyAvailableParametersProvider.
            var parameters = new AvailableParameterFiltersRepository(new EmptyAvailableParametersProvider(), doc);
            // The view that is active now is captured once and shared by the dimension, text note
            // and tag group repositories.
            var view = new QuickProvider<Element>(uiDoc.ActiveView);
            // Without a settings repository the last configuration name is null; each entity
            // repository gets its own schema factory name and keys its groups by their ID.
            return new ItemsProvider
            {
                ViewProvider = viewProvider,
                Messenger = new Messenger(),
                ConfigurationsLocationProvider = new QuickProvider<string>(location),
                MeasureConfigRepository = configurations,
                AvailableConfigurationRepository = configurations,
                LastConfigProvider = new QuickProvider<string>(appSettings?.Get("AppSettings").Value?.LastUsedConfigurationName),
                AppSettingsRepository = appSettings,
                ElementMeasureBuilderByConfigFactory = new ElementMeasureBuilderByConfigurationFactory(
                    new MeasureGroupRepository(parameters), parameters, new DocumentProvider(doc), viewProvider),
                ElementMeasurerGeneric = new ElementMeasurerGeneric(uiDoc),
                ParametersProvider = parameters,
                DimensionGroupRepository = new DimensionGroupEntityRepository(view, new DimensionSchemaProvider(new SchemaFactory("DimensionRepository")), g => g.ID),
                TextNoteGroupEntityRepository = new TextNotesGroupEntityRepository(view, new TextNoteSchemaProvider(new SchemaFactory("TextNoteRepository")), g => g.ID),
                TagEntityRepository = new TagEntityRepository(view, new TagsSchemaProvider(new SchemaFactory("TagRepository")), g => g.ID),
            };
        }
    }
}
