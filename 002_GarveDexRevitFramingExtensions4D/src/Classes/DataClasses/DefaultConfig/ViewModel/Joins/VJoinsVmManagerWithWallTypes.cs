/*
 * Manages the V-join configuration tabs, one tab per wall-type configuration in the model. Three
 * lists are kept aligned by tab index: Model.ConfigsByWallType, the wrapper list ConfigsByWallType
 * and ViewModels. Add and remove change all three at the same index. A wall type can be selected
 * in only one tab at a time. A selection event, or a recompute after add or remove, marks items
 * with the same type Guid in other tabs as not allowed for selection. Tab 0 is the default tab.
 * GetTabs hands the ViewModels collection to a double-tab container for display.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using GarveDex.CollectionExtensions;
using GarveDex.Common;
using GarveDex.Common.Helpers;
using GarveDex.CommonControls.Filtering.Implementations.Persistance;
using GarveDex.Repository.Repositories.Interfaces;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Connections.Common;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Connections.Common.VM;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Connections.T;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Connections.T.VM;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Connections.V;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Openings;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.ViewModel;
using GarveDex.Revit.FramingExtensions4D.Classes.Mark;
using GarveDex.Revit.FramingExtensions4D.Classes.Utils;
using GarveDex.Revit.FramingExtensions4D.FramingJoins.JoinTypes;
using GarveDex.Revit.FramingExtensions4D.Forms;
using GarveDex.Revit.FramingExtensions4D.Forms.RP;
using GarveDex.Wpf.Extensions.Model;
using GarveDex.Wpf.Extensions.ObservableCollections;
using Ac.Mui;
using Ac.Revit.Framing4D.UI.ViewModels;
using Autodesk.Revit.DB;
using Prism.Events;

namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Joins
{
    public class VJoinsVmManagerWithWallTypes : SimpleModelWrapper<VConnectionConfiguration>, IJoinManagerAddRemove
    {
        /// <summary>
        /// Wrappers that pair each model configuration with its selectable wall types, at the same
        /// index as the model list.
        /// </summary>
        public ObservableCollection<ConnectionConfigAndSelectedHostObjectTypeVm> ConfigsByWallType { get; set; }

        /// <summary>
        /// One join view model per tab, in the same order as ConfigsByWallType.
        /// </summary>
        public ObservableCollection<VJoinInfoVm> ViewModels = new ObservableCollection<VJoinInfoVm>();
        private NameIRuleParameterProviderExtended _treeNodeData;
        private readonly DefaultFrameInfo _defaultsFrameInfo;
        private TotalFrame _frame;
        private readonly TypesFilter _typesFilter;
        private readonly bool _extendEndsIsEnabled;
        private readonly IEventAggregator _eventAggregator;
        private readonly BeamTypesCahce _beamCache;
        private readonly Document _doc;
        /// <summary>
        /// Repository of available wall types, shared by every wrapper this manager creates.
        /// </summary>
        private readonly IGetRepositoryWithMaybe<HostObjAttributesInfoExtended> _availableItemsRepository;
        private readonly string _tabDisplayName;
        private readonly WallJoinType _wallJoinType;

        /// <summary>
        /// Steps run in order: wrap the configurations, subscribe to selection changes, build one
        /// view model per wrapper, lock types already selected, then name the tabs.
        /// </summary>
        public VJoinsVmManagerWithWallTypes(DefaultFrameInfo defaultsFrameInfo, VConnectionConfiguration model, TypesFilter typesFilter, bool extendEndsIsEnabled, IEventAggregator eventAggregator, BeamTypesCahce beamCache, Document doc, WallJoinType wallJoinType) : base(model)
        {
            _doc = doc;
            _beamCache = beamCache;
            _eventAggregator = eventAggregator;
            _extendEndsIsEnabled = extendEndsIsEnabled;
            _typesFilter = typesFilter;
            _defaultsFrameInfo = defaultsFrameInfo;
            _availableItemsRepository = WallTypesRepository.Get(_doc);

            _wallJoinType = wallJoinType;

            ConfigsByWallType = new ObservableCollection<ConnectionConfigAndSelectedHostObjectTypeVm>(model.ConfigsByWallType.Select(x =>
            {
                return new ConnectionConfigAndSelectedHostObjectTypeVm(x, _availableItemsRepository, eventAggregator);
            }));


            // The event arrives through the shared aggregator, so it can come from items outside
            // this manager. ItemIsSelectedChanged ignores those.
            eventAggregator.GetEvent<SelectedWallTypeItemIsSelectedChangedEvent>().Subscribe(ItemIsSelectedChanged);


            foreach (var c in ConfigsByWallType)
            {
                Add(CreateVm(c));

            }
            // This runs only after every wrapper exists, so selections in any tab can lock the
            // matching items in all the others.
            SetIsIsAllowedForSelection();

            UpdateNames();

            _tabDisplayName = WallJoinTypeUtils.GetVJoinCaption(wallJoinType);
        }

        private void ItemIsSelectedChanged(SelectedWallTypeItemVm changedWallType)
        {

            if (changedWallType == null)
            {
                return;
            }

            //Check if corresponds to own tab
            //if is not appicable to itself do nothing
            if (!HasWallTypeItem(changedWallType))
            {
                return;
            }

            // Selecting an item locks the same type in the other tabs, and deselecting unlocks it
            // there.
            SetIsSelectableForSameTypeInOtherTabs(changedWallType, !changedWallType.IsSelected);

            ViewModels?.ForEachExt((vm) => { vm.UpdateTabColor(); });
        }

        private bool HasWallTypeItem(SelectedWallTypeItemVm item)
        {
            // Matches by reference, so only the exact item instance held by this manager counts.
            return ConfigsByWallType.Any(x => x.SelectedTypes.Items.Any(y => y == item));
        }

        private void SetIsSelectableForSameTypeInOtherTabs(SelectedWallTypeItemVm item, bool allowOther)
        {
            // "Other tabs" are the configurations that do not hold this exact instance. Inside
            // them, items are matched by the wall type Guid. Example: Guid G selected in tab 0
            // sets IsAllowedForSelection false on G's items in tabs 1 and 2.
            ConfigsByWallType.Where(x => x.SelectedTypes.Items.All(y => y != item)).ForEachExt(x =>
                {
                    x.SelectedTypes.Items.Where(y => y.Item.Guid == item.Item.Guid).ForEachExt(y =>
                    {
                        y.IsAllowedForSelection = allowOther;

                    });

                }
            );
        }

        /// <summary>
        /// This only ever locks, never unlocks. Callers run it after a change to reapply the locks
        /// from every current selection.
        /// </summary>
        private void SetIsIsAllowedForSelection()
        {
            foreach (var c in ConfigsByWallType)
            {
                foreach (var w in c.SelectedTypes.Items.Where(x => x.IsSelected))
                {
                    SetIsSelectableForSameTypeInOtherTabs(w, false);
                }
            }


        }


        public void Add(VJoinInfoVm viewModel)
        {
            ViewModels.Add(viewModel);
        }

        public void UpdateFromRuleParameters()
        {
            try
            {
                // An exception from any view model stops the loop and is discarded, so the view
                // models after it are not updated.
                ViewModels.ForEachExt(x => { x.UpdateFromRuleParameters(); });
            }
            catch { }
        }

        public VJoinInfoVm CreateVm(ConnectionConfigAndSelectedHostObjectTypeVm vConnection)
        {
            var vm = new VJoinInfoVm(vConnection.Model.Configuration, _wallJoinType, _typesFilter, _extendEndsIsEnabled, _eventAggregator);

            vm.CreateRuleParameters(vConnection.Model, vConnection, _defaultsFrameInfo, _doc, _beamCache,
                _defaultsFrameInfo.DefaultCommonFramingSettings.ConfigType);
            vm.SetConnectionTab(vConnection.Model);

            return vm;
        }

        public void UpdateNames()
        {
            var openingNamePart = Localization.GetString("globalCaptionFrameHostType");
            // Index 0 is always the default tab. For i = 2 the name is the host-type caption, a
            // space, and whatever GetRomanNumberFromIndex(2) returns. A blank result leaves just
            // the caption.
            for (var i = 0; i < ViewModels.Count; i++)
            {
                var vm = ViewModels[i];
                if (i == 0)
                {
                    vm.DisplayName = Localization.GetString("globalCaptionDefaultType");
                }
                else
                {
                    var name = openingNamePart;
                    var roman = NoggingInfoVM.GetRomanNumberFromIndex(i);
                    if (!string.IsNullOrWhiteSpace(roman))
                    {
                        name = name + " " + roman;
                    }

                    vm.DisplayName = name;
                }
            }
        }

        public void AddClicked(int selectedTabIndex)
        {
            try
            {
                // Writes the tab's current UI values into its model first, so the clone includes
                // unsaved edits.
                ViewModels[selectedTabIndex].UpdateFromRuleParameters();
                // The XML deep clone copies the configuration. Its wall-type selections are then
                // cleared so the new tab claims no types, and it is marked non-default with no
                // name.
                var clone = ObjectCopier.CloneXML(Model.ConfigsByWallType[selectedTabIndex]);
                clone.SelectedTypes.SelectedItems.Clear();
                clone.IsDefault = false;
                clone.Name = null;
                // The new entry is appended to the model, view model and wrapper lists, so the new
                // tab has the same last index in each.
                Model.ConfigsByWallType.Add(clone);
                var vmtCloneed = new ConnectionConfigAndSelectedHostObjectTypeVm(clone, _availableItemsRepository, _eventAggregator);
                Add(CreateVm(vmtCloneed));
                ConfigsByWallType.Add(vmtCloneed);
                UpdateNames();
                SetIsIsAllowedForSelection();
            }
            catch { }

        }

        public void RemoveClicked(int selectedTabIndex)
        {
            try
            {
                var conf = Model.ConfigsByWallType[selectedTabIndex];
                // The default configuration cannot be removed, and a request for it does nothing.
                if (conf.IsDefault == false)
                {
                    ViewModels[selectedTabIndex].UpdateFromRuleParameters();
                    // Releases the locks this tab's selections placed on other tabs before the tab
                    // goes away.
                    ConfigsByWallType[selectedTabIndex].SelectedTypes.Items.Where(x => x.IsSelected).ForEachExt(x => SetIsSelectableForSameTypeInOtherTabs(x, true));
                    Model.ConfigsByWallType.RemoveAt(selectedTabIndex);
                    ViewModels.RemoveAt(selectedTabIndex);
                    ConfigsByWallType.RemoveAt(selectedTabIndex);

                    UpdateNames();
                    // Reapplies locks from the remaining tabs, because the release above may have
                    // unlocked a type that is still selected in another tab.
                    SetIsIsAllowedForSelection();
                }
            }
            catch { }
        }

        public RuleParameterProviderBase GetTabs()
        {

            // The container keeps a reference to this manager, so the add and remove actions can
            // reach it.
            var plateTabs = new VmManagerDoubleTab(StudType.VJoinStud,
                 this)
            {
                DisplayName = _tabDisplayName
            };
            // ValueObject holds the live ViewModels collection, not a copy, so later adds and
            // removes show in it.
            plateTabs.RuleParameters.Add(new RuleParameterExtended()
            {
                ValueObject = ViewModels,
                ToolTipDescription = "TabsInTab"
            });

            return plateTabs;
        }

        public void ExecuteOnRuleParameters(Action<ObservableCollectionEx<RuleParameterExtended>> actionToExecute)
        {
            try
            {
                ViewModels.ForEachExt(x => { actionToExecute.Invoke(x.RuleParameters); });
            }
            catch { }
        }
    }




    public class VmManagerDoubleTab : PlatesDoubleTab
    {
        public IJoinManagerAddRemove VmManager;

        public VmManagerDoubleTab(StudType studType, IJoinManagerAddRemove vmManager) : base(studType)
        {
            VmManager = vmManager;
            TAG = "CustomDisplayName";
        }
    }
}
