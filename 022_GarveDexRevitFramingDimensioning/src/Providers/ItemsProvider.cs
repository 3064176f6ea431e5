using Autodesk.Revit.DB;
using GarveDex.Common.ValueProviders.Interfaces;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Application;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.DataRepositories;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Factories;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Measure.ElementMeasurers;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using GarveDex.Revit.FramingDimensioning.Common.Messaging;
using GarveDex.Revit.FramingDimensioning.DataAccess.DimensionRepositories;
using GarveDex.Revit.FramingDimensioning.DataAccess.Repositories;

namespace GarveDex.Revit.FramingDimensioning.Plugin.Providers
{
    /// <summary>
    /// What the dimensioning commands work with in the active view: the configurations and where they lie, the
    /// last one used, the measurer, and the groups of dimensions, text notes and tags kept on the view.
    /// </summary>
    public class ItemsProvider
    {
        public IProvider<View> ViewProvider { get; set; }

        public IMessenger Messenger { get; set; }

        /// <summary>The folder of the configurations, or null where it does not exist.</summary>
        public IProvider<string> ConfigurationsLocationProvider { get; set; }

        public IRepository<MeasureConfiguration> MeasureConfigRepository { get; set; }

        public IRepository<MeasureConfiguration> AvailableConfigurationRepository { get; set; }

        /// <summary>The name of the configuration used last.</summary>
        public IProvider<string> LastConfigProvider { get; set; }

        public IRepository<AppSettings> AppSettingsRepository { get; set; }

        public ElementMeasureBuilderByConfigurationFactory ElementMeasureBuilderByConfigFactory { get; set; }

        public ElementMeasurerGeneric ElementMeasurerGeneric { get; set; }

        public ISmartDimensionsAvailableParameterFilters ParametersProvider { get; set; }

        public DimensionGroupEntityRepository DimensionGroupRepository { get; set; }

        public TextNotesGroupEntityRepository TextNoteGroupEntityRepository { get; set; }

        public TagEntityRepository TagEntityRepository { get; set; }
    }
}
