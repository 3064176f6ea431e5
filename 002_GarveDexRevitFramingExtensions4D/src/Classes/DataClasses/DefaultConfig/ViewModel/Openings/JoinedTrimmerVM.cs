/*
 * Shows one boolean row for a joined openings configuration's trimmer, whether opening side
 * offsets are included, and writes the edited value back. CreateRuleParameters keeps the
 * configuration and replaces the rows with that single row, seeded from the stored value.
 * UpdateFromRuleParameters reads the row back by its name, so it must run after create.
 */
using Autodesk.Revit.DB;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel;
using GarveDex.Revit.FramingExtensions4D.Classes.Mark;
using GarveDex.Revit.FramingExtensions4D.Classes.Utils;
using GarveDex.Revit.FramingExtensions4D.Forms.RP;
using GarveDex.Wpf.Extensions.ObservableCollections;
using Prism.Events;

namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Openings
{
    /// <summary>
    /// The tab of the trimmers between two joined openings: whether the openings' side offsets apply there.
    /// </summary>
    public class JoinedTrimmerVM : RuleParameterProviderBase
    {
        /// <summary>
        /// The row's name, used both to create the row and to find it on update, so the two always
        /// match.
        /// </summary>
        private const string IncludeOpeningSideOffsetsRuleParameterName = "includeOpeningSideOffsets";
        private JoinedOpeningConfig _config;

        public JoinedTrimmerVM(TypesFilter typesFilter, IEventAggregator eventAggregator, Document doc)
        {
            // Only the stud type is set here; caption and rows come from CreateRuleParameters.
            StudsType = StudType.TrimmerStud;
        }

        /// <summary>A types filter holds no filters of its own yet, so no configuration type adds one: the filter given.</summary>
        public static TypesFilter InjectAdditionalFilterIfNeeded(TypesFilter typesFilter, ConfigurationType ct) => typesFilter;

        public void CreateRuleParameters(JoinedOpeningConfig config, Document doc, BeamTypesCahce beamCache, ConfigurationType ct)
        {
            _config = config;
            DisplayName = FramingLocalizationUtils.GetString("globalCaptionTrimmer");
            // Assigning a new collection drops any rows left from an earlier call.
            RuleParameters = new ObservableCollectionEx<RuleParameterExtended>
            {
                RuleParameterExtended.CreateBooleanParameter(IncludeOpeningSideOffsetsRuleParameterName,
                    FramingLocalizationUtils.GetString("globalCaptionIncludeOpeningSideOffsets"), config.Trimmer.IncludeOpeningSideOffsets)
            };
        }

        public void UpdateFromRuleParameters()
        {
            // The stored value is passed along with the row name, and the result replaces it.
            _config.Trimmer.IncludeOpeningSideOffsets =
                RuleParameters.UpdateBoolean(IncludeOpeningSideOffsetsRuleParameterName, _config.Trimmer.IncludeOpeningSideOffsets);
        }
    }
}
