/*
 * Turns an opening configuration's rows into editing tabs and back. CreateRuleParameters walks the
 * rows, keeps those whose names parse as a stud type, skips sill and bottom cripple rows for
 * doors, and builds a custom join tab for each from the row's connection. UpdateFromRuleParameters
 * lets each tab update its connection and stores it back in the row of the same name. The tab list
 * lives between the calls and is replaced on every create.
 */
using System;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using GarveDex.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using GarveDex.Revit.FramingExtensions4D.Classes.Mark;
using GarveDex.Revit.FramingExtensions4D.Forms;
using GarveDex.Revit.FramingExtensions4D.Forms.RP;
using GarveDex.Wpf.Extensions.ObservableCollections;
using Prism.Events;

namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Openings
{
    /// <summary>
    /// The tabs of an opening configuration: one for the block of each element that frames the opening (king,
    /// trimmer, header, sill, cripples), from the rows the configuration made.
    /// </summary>
    public class OpeningVmsManager
    {
        private readonly TypesFilter _typesFilter;
        private readonly bool _extendEndsEnabled;
        private readonly IEventAggregator _eventAggregator;
        /// <summary>
        /// Empty until CreateRuleParameters runs, so GetTabs and UpdateFromRuleParameters see no
        /// tabs before it.
        /// </summary>
        private ObservableCollectionEx<IRuleParameterExtendedProvider> _tabs = new ObservableCollectionEx<IRuleParameterExtendedProvider>();

        public OpeningVmsManager(TypesFilter typesFilter, bool extendEndsEnabled, IEventAggregator eventAggregator, MainWindow formWindow)
        {
            _typesFilter = typesFilter;
            _extendEndsEnabled = extendEndsEnabled;
            _eventAggregator = eventAggregator;
        }

        /// <summary>A door stands on the floor: it has no sill and no cripples under it, so those tabs are left out.</summary>
        public void CreateRuleParameters(FrameInfoOpeningConfig openingConfig, Document doc, BeamTypesCahce beamCache,
            ConfigurationType ct, StructuralMaterialType mt, bool isDoor, bool isInstanceConfiguration)
        {
            // A fresh list, so tabs of an earlier call are not kept; a collection handed out
            // earlier by GetTabs keeps its old tabs.
            _tabs = new ObservableCollectionEx<IRuleParameterExtendedProvider>();
            foreach (var row in openingConfig.RuleParameters)
            {
                // Example: a row named SillStud is skipped when isDoor is true but kept for a
                // window; a row whose name does not parse as a StudType is always skipped.
                if (!Enum.TryParse(row.Name, out StudType studType)
                    || isDoor && (studType == StudType.SillStud || studType == StudType.BottomCripleStud))
                    continue;
                // A row whose value is not a CustomConnectionBase gives the tab a null connection;
                // GroupName keeps the row's name so update can find the row again.
                var tab = new CustomJoinVmBase(row.ValueObject as CustomConnectionBase, _extendEndsEnabled, studType,
                    isInstanceConfiguration, _typesFilter, doc, false, _eventAggregator,
                    KingSimpleAndCustomVm.GetNonExistingElementBelongs(), FrameOpeningType.StandardOpening, default, false)
                {
                    GroupName = row.Name,
                    DisplayName = row.Caption?.Trim()
                };
                // The last argument to the builder is always false here.
                tab.CreateCustomJoinRuleParameters(beamCache, ct, mt, false);
                _tabs.Add(tab);
            }
        }

        /// <summary>
        /// Hands out the current list itself, which the next create replaces.
        /// </summary>
        public ObservableCollectionEx<IRuleParameterExtendedProvider> GetTabs() => _tabs;

        /// <summary>Puts each tab's block back into its row of the configuration.</summary>
        public void UpdateFromRuleParameters(FrameInfoOpeningConfig openingConfig, Document doc, TotalFrame frame, bool isInstanceConfiguration)
        {
            // The cast holds because create adds only CustomJoinVmBase tabs.
            foreach (CustomJoinVmBase tab in _tabs)
            {
                tab.UpdateCustomJoinParameters();
                var row = openingConfig.RuleParameters.FindParameter(tab.GroupName);
                // A tab whose row is no longer found is still updated, but its connection is not
                // stored.
                if (row != null)
                    row.ValueObject = tab.CustomConnection;
            }
        }
    }
}
