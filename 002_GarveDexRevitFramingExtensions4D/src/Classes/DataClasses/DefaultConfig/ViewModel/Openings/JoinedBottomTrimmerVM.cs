/*
 * Edits the double position block of a joined openings configuration's bottom trimmer. The
 * constructor gives the base no connection, document or event aggregator; CreateRuleParameters
 * supplies the configuration, document and block before building the rows, and
 * UpdateFromRuleParameters writes the tab's connection back into that same configuration, so it
 * must follow create.
 */
using Autodesk.Revit.DB;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel;
using GarveDex.Revit.FramingExtensions4D.Classes.Mark;
using GarveDex.Revit.FramingExtensions4D.Classes.Utils;

namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Openings
{
    /// <summary>
    /// The tab of the block that joins the bottom trimmers where a window stands beside a door.
    /// </summary>
    public class JoinedBottomTrimmerVM : CustomJoinVmBase
    {
        private JoinedOpeningConfig _config;

        public JoinedBottomTrimmerVM(TypesFilter typesFilter)
            : base(null, false, StudType.BottomTrimmerStud, false, typesFilter, null, false, null,
                KingSimpleAndCustomVm.GetNonExistingElementBelongs(), FrameOpeningType.StandardOpening, default, false)
        {
        }

        public void CreateRuleParameters(JoinedOpeningConfig config, Document doc, BeamTypesCahce beamCache, ConfigurationType ct)
        {
            _config = config;
            // Sets dvo to the given document, since the constructor passed none.
            dvo = doc;
            CustomConnection = config.BottomTrimmer.DoublePositionBlock;
            DisplayName = FramingLocalizationUtils.GetString("globalCaptionBottomTrimmer");
            // The material type is passed as its default value.
            CreateCustomJoinRuleParameters(beamCache, ct, default, false);
        }

        public void UpdateFromRuleParameters()
        {
            UpdateCustomJoinParameters();
            // The block goes back to the configuration stored by the last create call.
            _config.BottomTrimmer.DoublePositionBlock = CustomConnection;
        }
    }
}
