/*
 * Builds one configuration tab for each of the four plate settings in the frame info, keeps each
 * tab paired with the settings it edits, and writes the tabs' blocks back into those settings.
 * Create must run before GetTabs, Update or ExecuteOnRuleParameters, which all read the pairs it
 * builds; running it again clears the earlier tabs first. Edits in a tab reach the plate settings
 * only when Update replaces each row's Block with that tab's connection.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Openings;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.Model;
using GarveDex.Revit.FramingExtensions4D.Classes.Mark;
using GarveDex.Revit.FramingExtensions4D.Forms.RP;
using GarveDex.Wpf.Extensions.ObservableCollections;
using Prism.Events;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.ViewModel
{
    /// <summary>
    /// The plate tabs of the configuration dialog: one for the block of each row of plates (top plates, bottom
    /// plates, top cover, bottom pad) of the configuration, or of the frame being edited.
    /// </summary>
    public class PlateVmsManager
    {
        private readonly Document _doc;
        private readonly DefaultFrameInfo _defaultFrameInfo;
        private readonly IEventAggregator _eventAggregator;
        private readonly bool _enableFormulasForWoodElements;
        private readonly TotalFrame _frame;
        /// <summary>
        /// Each tab is paired with the plate settings it edits, in the order Create adds them: top
        /// plates, bottom plates, top cover, bottom pad. Update uses this pairing to know which row
        /// gets which block.
        /// </summary>
        private readonly List<(CustomJoinVmBase Tab, PlateSettings Plates)> _tabs = new List<(CustomJoinVmBase, PlateSettings)>();

        public PlateVmsManager(Document doc, DefaultFrameInfo defaultFrameInfo, IEventAggregator eventAggregator, bool enableFormulasForWoodElements, TotalFrame frame)
        {
            _doc = doc;
            _defaultFrameInfo = defaultFrameInfo;
            _eventAggregator = eventAggregator;
            _enableFormulasForWoodElements = enableFormulasForWoodElements;
            _frame = frame;
        }

        public void Create(BeamTypesCahce beamCache, ConfigurationType ct, StructuralMaterialType mt, TypesFilter typesFilter)
        {
            // Clearing first keeps a second call from doubling the tabs.
            _tabs.Clear();
            Add(StudType.TopStud, _defaultFrameInfo.TopPlateSettings, beamCache, ct, mt, typesFilter);
            Add(StudType.BottomStud, _defaultFrameInfo.BottomPlateSettings, beamCache, ct, mt, typesFilter);
            Add(StudType.TopCover, _defaultFrameInfo.TopCoverSettings, beamCache, ct, mt, typesFilter);
            Add(StudType.BottomPad, _defaultFrameInfo.BottomPadSettings, beamCache, ct, mt, typesFilter);
        }

        private void Add(StudType studType, PlateSettings plates, BeamTypesCahce beamCache, ConfigurationType ct, StructuralMaterialType mt, TypesFilter typesFilter)
        {
            var tab = new CustomJoinVmBase(plates.Block, _enableFormulasForWoodElements, studType, _frame != null, typesFilter, _doc, false,
                _eventAggregator, KingSimpleAndCustomVm.GetNonExistingElementBelongs(), FrameOpeningType.StandardOpening, default, false)
            {
                GroupName = studType.ToString()
            };
            // The rule parameters are built here, so ExecuteOnRuleParameters has them to act on.
            tab.CreateCustomJoinRuleParameters(beamCache, ct, mt, false);
            _tabs.Add((tab, plates));
        }

        public ObservableCollectionEx<IRuleParameterExtendedProvider> GetTabs()
        {
            // A new collection is built on each call, holding the same tab objects in Create's
            // order.
            var tabs = new ObservableCollectionEx<IRuleParameterExtendedProvider>();
            foreach (var item in _tabs)
                tabs.Add(item.Tab);
            return tabs;
        }

        /// <summary>Puts each tab's block back into its row of plates.</summary>
        public void Update()
        {
            foreach (var item in _tabs)
            {
                // The tab's parameters are pushed into its connection before that connection is
                // read, so the row receives the edited block.
                item.Tab.UpdateCustomJoinParameters();
                item.Plates.Block = item.Tab.CustomConnection;
            }
        }

        public void ExecuteOnRuleParameters(Action<ObservableCollectionEx<RuleParameterExtended>> actionToExecute)
        {
            // The action runs once per tab, on that tab's rule parameters, in Create's order;
            // without a Create call it never runs.
            foreach (var item in _tabs)
                actionToExecute(item.Tab.RuleParameters);
        }
    }
}
