/*
 * Keeps the trimmer tab of a joined openings configuration. CreateJoinedTrimmerRuleParameters
 * builds one custom join view model for the given trimmer, replacing any earlier one, and
 * UpdateFromRuleParameters copies that tab's definition back into the trimmer. The trimmer and the
 * tab list are held between the two calls, so create must come first; before it the list is empty
 * and update does nothing. TopCripple is only a settable slot here.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.JoinedOpening;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Openings.CustomJoins;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel;
using GarveDex.Revit.FramingExtensions4D.Classes.Mark;
using GarveDex.Revit.FramingExtensions4D.Classes.Utils;
using Prism.Events;

namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Openings
{
    /// <summary>
    /// The block tabs of a joined openings configuration: the trimmers between the two openings and the top cripples.
    /// </summary>
    public class JoindeOpeningVmsManager
    {
        private readonly IEventAggregator _eventAggregator;
        /// <summary>
        /// Holds at most one tab, because create clears the list before adding.
        /// </summary>
        private readonly List<CustomJoinVmBase> _trimmerVms = new List<CustomJoinVmBase>();
        /// <summary>
        /// The trimmer of the last create call; update writes the tab's definition into it.
        /// </summary>
        private JoinedTrimmer _trimmer;

        public JoindeOpeningVmsManager(IEventAggregator eventAggregator)
        {
            _eventAggregator = eventAggregator;
        }

        public CustomTopCrippleVm TopCripple { get; set; }

        public void CreateJoinedTrimmerRuleParameters(JoinedTrimmer trimmer, ConfigurationType ct, StructuralMaterialType mt,
            BeamTypesCahce beamCache, Document doc, TypesFilter typesFilter, bool extendEndsEnabled, OpeningOpeningJoinType joinType)
        {
            _trimmer = trimmer;
            // The window-to-window join type turns on the view model's last flag; instance mode
            // stays off and the element predicate always answers false.
            var trimmerVm = new CustomJoinVmBase(trimmer, extendEndsEnabled, StudType.TrimmerStud, false, typesFilter, doc, false,
                _eventAggregator, KingSimpleAndCustomVm.GetNonExistingElementBelongs(), FrameOpeningType.StandardOpening, default,
                joinType == OpeningOpeningJoinType.WindowToWindow)
            {
                GroupName = nameof(JoinedOpeningConfig.Trimmer),
                DisplayName = FramingLocalizationUtils.GetString("globalCaptionTrimmer")
            };
            trimmerVm.CreateCustomJoinRuleParameters(beamCache, ct, mt, false);
            // The view tag is the join type's enum name, for example WindowToWindow.
            trimmerVm.SetViewTagName(joinType.ToString());
            // Clearing first keeps a repeated create from leaving two trimmer tabs.
            _trimmerVms.Clear();
            _trimmerVms.Add(trimmerVm);
        }

        public IEnumerable<IRuleParameterExtendedProvider> GeTrimmerVms() => _trimmerVms;

        /// <summary>The trimmer block that the tab holds now becomes the configuration's.</summary>
        public void UpdateFromRuleParameters()
        {
            foreach (var trimmerVm in _trimmerVms)
            {
                trimmerVm.UpdateCustomJoinParameters();
                // Only the definition is copied, so the trimmer object itself stays the one the
                // configuration holds.
                _trimmer.Definition = trimmerVm.CustomConnection.Definition;
            }
        }
    }
}
