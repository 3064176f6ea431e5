/*
 * Builds the UI wrapper tree for a GlobalGeometryRule: one wrapper for the shared settings and one
 * for each cut kind, each cut wrapper given its localized header, minimum-size label and preview
 * image. The cut wrappers share this wrapper's event aggregator. Toggling a direction on any of
 * them publishes GlobalGeometrySettingChanged, and the subscription made in the constructor then
 * raises property change for both header colour properties. The header turns dark grey when at
 * least one cut kind has measures.
 */
using GarveDex.CommonControls.UI.TreeConfiguration.Classes;
using GarveDex.Repository.Repositories.Interfaces;
using GarveDex.Revit.FramingDimensioning.UI.Base;
using Prism.Events;

namespace GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Global
{
    public class GlobalGeometryRuleWrapper : ModelWrapper<GlobalGeometryRule>
    {
        private readonly IEventAggregator _eventAggregator;

        public GlobalGeometryMeasureSettingsWrapper Global { get; }

        public CutMeasureSettingsWrapper StandardCuts { get; set; }

        public CutMeasureSettingsWrapper NonStandardCuts { get; set; }

        public CutMeasureSettingsWrapper OpeningCuts { get; set; }


        public string DisplayName { get; set; } = Ac.Mui.Localization.GetString("labelGlobalGeometry");

        /// <summary>
        /// Computed on every read from the three cut wrappers; the null-conditional checks treat an
        /// unassigned cut wrapper as having no measures rather than throwing.
        /// </summary>
        public CustomTabControlHeaderColor CustomTabHeaderColor
        {
            get
            {
                if(StandardCuts?.HasMeasures() == true || NonStandardCuts?.HasMeasures() == true || OpeningCuts?.HasMeasures() == true)
                    return CustomTabControlHeaderColor.DarkGray;
                return CustomTabControlHeaderColor.Standard;
            }
            // The assigned value is ignored; setting this only raises PropertyChanged so bindings
            // re-read the computed getter.
            set
            {
                OnPropertyChanged(nameof(CustomTabHeaderColor));
            }
        }

        /// <summary>
        /// Mirrors CustomTabHeaderColor and ignores assignments; its change notification comes from
        /// the event subscription in the constructor.
        /// </summary>
        public CustomTabControlHeaderColor CustomListHeaderColor
        {
            get
            {
                return CustomTabHeaderColor;
            }
            set
            {
            }
        }

        public GlobalGeometryRuleWrapper(GlobalGeometryRule model, IEventAggregator eventAggregator, IGetRepositoryWithMaybe<GarveDex.Common.Model.DisplayModel> dimensionTypesRepository)
            : base(model)
        {
            _eventAggregator = eventAggregator;

            // Subscribed before the cut wrappers exist, so it is in place before any of them can
            // publish. Both names are raised because CustomListHeaderColor derives from
            // CustomTabHeaderColor but has no notification of its own.
            _eventAggregator.GetEvent<GlobalGeometrySettingChanged>().Subscribe(() =>
            {
                OnPropertyChanged(nameof(CustomTabHeaderColor));
                OnPropertyChanged(nameof(CustomListHeaderColor));
            });

            // Given only the repository, not the aggregator, so changes to the shared settings
            // never trigger the header refresh.
            Global = new GlobalGeometryMeasureSettingsWrapper(model.Global, dimensionTypesRepository);

            StandardCuts = new CutMeasureSettingsWrapper(model.StandardCuts, eventAggregator)
            {
                HeaderLabel = Ac.Mui.Localization.GetString("labelStandardCuts"),
                MinimalDimensionLabel = Ac.Mui.Localization.GetString("labelMinimalCutDimension"),
                ImagePath = @"pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component/Resources/PreviewImages/SmartDimensions/DimensionTypeImages/GlobalGeometry/StandardCuts.png"
            };

            NonStandardCuts = new CutMeasureSettingsWrapper(model.NonStandardCuts, eventAggregator)
            {
                HeaderLabel = Ac.Mui.Localization.GetString("labelNonStandardCuts"),
                MinimalDimensionLabel = Ac.Mui.Localization.GetString("labelMinimalCutDimension"),
                ImagePath = @"pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component/Resources/PreviewImages/SmartDimensions/DimensionTypeImages/GlobalGeometry/NonStandardCuts.png"
            };

            OpeningCuts = new CutMeasureSettingsWrapper(model.OpeningCuts, eventAggregator)
            {
                HeaderLabel = Ac.Mui.Localization.GetString("labelNonStandardCuts"),
                MinimalDimensionLabel = Ac.Mui.Localization.GetString("labelMinimalOpeningDimension"),
                ImagePath = @"pack://application:,,,/GarveDex.Revit.FramingExtensions4D;component/Resources/PreviewImages/SmartDimensions/DimensionTypeImages/GlobalGeometry/Openings.png"
            };
        }
    }
}
