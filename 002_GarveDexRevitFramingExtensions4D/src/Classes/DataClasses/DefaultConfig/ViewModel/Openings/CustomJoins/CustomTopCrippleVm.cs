/*
 * Edits the custom block of cripples above two joined openings. It is built as a top cripple stud
 * join with extend ends, instance mode and window-to-window all off, makes its rows from a joined
 * openings configuration, and on update hands its connection back to that configuration as its
 * cripple settings. CreateRuleParameters must run before UpdateRuleParameters, since only it
 * stores the configuration.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel;
using GarveDex.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using GarveDex.Revit.FramingExtensions4D.Classes.Mark;
using GarveDex.Revit.FramingExtensions4D.Classes.Utils;
using Prism.Events;

namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Openings.CustomJoins
{
    /// <summary>
    /// The tab of the block of cripples above two joined openings.
    /// </summary>
    public class CustomTopCrippleVm : CustomJoinVmBase
    {
        /// <summary>
        /// Null until CreateRuleParameters stores the configuration that UpdateRuleParameters later
        /// writes into.
        /// </summary>
        private JoinedOpeningConfig _config;

        public CustomTopCrippleVm(CustomConnectionBase crippleSettings, TypesFilter typesFilter, Document doc, IEventAggregator eventAggregator)
            : base(crippleSettings, false, StudType.TopCrippleStud, false, typesFilter, doc, false, eventAggregator,
                KingSimpleAndCustomVm.GetNonExistingElementBelongs(), FrameOpeningType.StandardOpening, default, false)
        {
            DisplayName = FramingLocalizationUtils.GetString("globalCaptionTopCripple");
        }

        /// <summary>
        /// The material type is passed through to the rows; the last argument to the base builder
        /// is always false here.
        /// </summary>
        public void CreateRuleParameters(BeamTypesCahce beamCache, ConfigurationType ct, StructuralMaterialType mt, JoinedOpeningConfig config)
        {
            _config = config;
            CreateCustomJoinRuleParameters(beamCache, ct, mt, false);
        }

        public void UpdateRuleParameters()
        {
            UpdateCustomJoinParameters();
            // The tab's current connection becomes the configuration's cripple settings once the
            // rows have been read into it.
            _config.CrippleSettings = CustomConnection;
        }
    }
}
