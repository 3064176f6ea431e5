/*
 * Keeps three lists that line up by index: the model's ConfigsByWallType, a wrapper per
 * configuration holding its selectable wall types, and a tab view model per wrapper. Adding or
 * removing a tab changes all three lists at the same index, then renames the tabs and reapplies
 * the selection rule. A wall type ticked in one tab is made unselectable in the other tabs, and it
 * is freed again when it is unticked or its tab is removed. Edits made in the tabs reach the model
 * only through UpdateFromRuleParameters.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Ac.Mui;
using Autodesk.Revit.DB;
using GarveDex.CollectionExtensions;
using GarveDex.Repository.Repositories.Interfaces;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Connections.Common.VM;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Joins;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Openings;
using GarveDex.Revit.FramingExtensions4D.Classes.Mark;
using GarveDex.Revit.FramingExtensions4D.Classes.Utils;
using GarveDex.Revit.FramingExtensions4D.Forms.RP;
using GarveDex.Revit.FramingExtensions4D.FramingJoins.JoinTypes;
using GarveDex.Wpf.Extensions.Model;
using GarveDex.Wpf.Extensions.ObservableCollections;
using Ac.Revit.Framing4D.UI.ViewModels;
using Prism.Events;

namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Connections.T.VM
{
    /// <summary>
    /// The configuration dialog's T join tabs: one a configuration by wall types (the first is the default), as the
    /// L, V and free T tabs are; a wall type ticked in one tab is offered in no other.
    /// </summary>
    public class TJoinsVmManager : SimpleModelWrapper<TConnectionConfiguration>, IJoinManagerAddRemove
    {
        private readonly DefaultFrameInfo _defaultsFrameInfo;
        private readonly TypesFilter _typesFilter;
        private readonly bool _extendEndsIsEnabled;
        private readonly IEventAggregator _eventAggregator;
        private readonly BeamTypesCahce _beamCache;
        private readonly Document _doc;
        private readonly IGetRepositoryWithMaybe<HostObjAttributesInfoExtended> _availableItemsRepository;

        /// <summary>
        /// Index i here matches Model.ConfigsByWallType[i] and ViewModels[i]; tab indexes passed in
        /// from the UI rely on this.
        /// </summary>
        public ObservableCollection<TConnectionConfigAndSelectedWallTypesVm> ConfigsByWallType { get; set; }

        public ObservableCollection<TJoinInfoVm> ViewModels = new ObservableCollection<TJoinInfoVm>();

        public TJoinsVmManager(DefaultFrameInfo defaultsFrameInfo, TConnectionConfiguration model, TypesFilter typesFilter,
            bool extendEndsIsEnabled, IEventAggregator eventAggregator, BeamTypesCahce beamCache, Document doc) : base(model)
        {
            _defaultsFrameInfo = defaultsFrameInfo;
            _typesFilter = typesFilter;
            _extendEndsIsEnabled = extendEndsIsEnabled;
            _eventAggregator = eventAggregator;
            _beamCache = beamCache;
            _doc = doc;
            // This one wall type repository is passed to every wrapper, the ones made for new tabs
            // included.
            _availableItemsRepository = WallTypesRepository.Get(doc);

            ConfigsByWallType = new ObservableCollection<TConnectionConfigAndSelectedWallTypesVm>(model.ConfigsByWallType
                .Select(x => new TConnectionConfigAndSelectedWallTypesVm(x, _availableItemsRepository, eventAggregator)));
            // Every tick or untick raised on this aggregator arrives here, including ticks in
            // items that belong to other managers.
            eventAggregator.GetEvent<SelectedWallTypeItemIsSelectedChangedEvent>().Subscribe(ItemIsSelectedChanged);

            foreach (var config in ConfigsByWallType)
                ViewModels.Add(CreateVm(config));

            // This runs after every wrapper exists, so that types ticked in the saved
            // configurations block the same types in the other tabs.
            SetIsAllowedForSelection();
            UpdateNames();
        }

        private TJoinInfoVm CreateVm(TConnectionConfigAndSelectedWallTypesVm config)
        {
            var vm = new TJoinInfoVm(_typesFilter, _extendEndsIsEnabled, _eventAggregator);
            vm.CreateRuleParameters(config.Model, config, _defaultsFrameInfo, _doc, _beamCache,
                _defaultsFrameInfo.DefaultCommonFramingSettings.ConfigType, _availableItemsRepository);
            return vm;
        }

        private void ItemIsSelectedChanged(SelectedWallTypeItemVm changedWallType)
        {
            // The aggregator is shared, so any item that belongs to none of this manager's tabs is
            // ignored.
            if (changedWallType == null || !ConfigsByWallType.Any(x => x.SelectedTypes.Items.Contains(changedWallType)))
                return;

            // Ticking a type blocks it in the other tabs, and unticking allows it there again. Tab
            // colors are then refreshed for all tabs.
            SetIsSelectableForSameTypeInOtherTabs(changedWallType, !changedWallType.IsSelected);
            ViewModels.ForEachExt(vm => vm.UpdateTabColor());
        }

        /// <summary>
        /// Each tab holds its own item objects, so the same wall type is matched by Item.Guid. The
        /// tab that holds the item itself is left unchanged.
        /// </summary>
        private void SetIsSelectableForSameTypeInOtherTabs(SelectedWallTypeItemVm item, bool allowOther)
            => ConfigsByWallType.Where(x => !x.SelectedTypes.Items.Contains(item))
                .ForEachExt(x => x.SelectedTypes.Items.Where(y => y.Item.Guid == item.Item.Guid).ForEachExt(y => y.IsAllowedForSelection = allowOther));

        /// <summary>
        /// This only blocks types and never re-allows them. Re-allowing is done by the untick and
        /// remove paths.
        /// </summary>
        private void SetIsAllowedForSelection()
            => ConfigsByWallType.ForEachExt(c => c.SelectedTypes.Items.Where(x => x.IsSelected).ForEachExt(x => SetIsSelectableForSameTypeInOtherTabs(x, false)));

        private void UpdateNames()
        {
            for (int i = 0; i < ViewModels.Count; i++)
            {
                var roman = NoggingInfoVM.GetRomanNumberFromIndex(i);
                // Tab 0 is the default tab. The other tabs are named as host types, followed by
                // the Roman numeral of their index when that numeral is not blank.
                ViewModels[i].DisplayName = i == 0
                    ? Localization.GetString("globalCaptionDefaultType")
                    : Localization.GetString("globalCaptionFrameHostType") + (string.IsNullOrWhiteSpace(roman) ? "" : " " + roman);
            }
        }

        public void AddClicked(int selectedTabIndex)
        {
            try
            {
                // The source tab's edits are written to the model first, so the clone carries the
                // values currently shown.
                ViewModels[selectedTabIndex].UpdateFromRuleParameters();
                var clone = Model.ConfigsByWallType[selectedTabIndex].CloneXML();
                // The copy starts with no wall types, is not the default, and has no name.
                clone.SelectedTypes.SelectedItems.Clear();
                clone.IsDefault = false;
                clone.Name = null;
                // The copy is appended to all three lists, so it sits at the same index in each.
                Model.ConfigsByWallType.Add(clone);

                var cloneVm = new TConnectionConfigAndSelectedWallTypesVm(clone, _availableItemsRepository, _eventAggregator);
                ViewModels.Add(CreateVm(cloneVm));
                ConfigsByWallType.Add(cloneVm);
                UpdateNames();
                // A new tab's items start selectable, so the types already ticked in other tabs
                // are blocked again.
                SetIsAllowedForSelection();
            }
            catch { }
        }

        public void RemoveClicked(int selectedTabIndex)
        {
            try
            {
                // The default configuration cannot be removed.
                if (Model.ConfigsByWallType[selectedTabIndex].IsDefault)
                    return;

                ViewModels[selectedTabIndex].UpdateFromRuleParameters();
                // Types ticked in the removed tab are freed in the other tabs before the tab goes
                // away.
                ConfigsByWallType[selectedTabIndex].SelectedTypes.Items.Where(x => x.IsSelected).ForEachExt(x => SetIsSelectableForSameTypeInOtherTabs(x, true));
                // The tab is removed at the same index from all three lists, which keeps them
                // aligned.
                Model.ConfigsByWallType.RemoveAt(selectedTabIndex);
                ViewModels.RemoveAt(selectedTabIndex);
                ConfigsByWallType.RemoveAt(selectedTabIndex);
                UpdateNames();
                SetIsAllowedForSelection();
            }
            catch { }
        }

        public void UpdateFromRuleParameters()
        {
            try
            {
                // Writes every tab's parameter edits back into the model.
                ViewModels.ForEachExt(x => x.UpdateFromRuleParameters());
            }
            catch { }
        }

        public RuleParameterProviderBase GetTabs()
        {
            // The result is one double tab with a single parameter whose value is the whole
            // ViewModels collection.
            var tabs = new VmManagerDoubleTab(StudType.TJoinStud, this) { DisplayName = WallJoinType.T.GetCaption() };
            tabs.RuleParameters.Add(new RuleParameterExtended { ValueObject = ViewModels, ToolTipDescription = "TabsInTab" });
            return tabs;
        }

        public void ExecuteOnRuleParameters(Action<ObservableCollectionEx<RuleParameterExtended>> actionToExecute)
        {
            try
            {
                // The action is applied to each tab's own parameter list, in tab order.
                ViewModels.ForEachExt(x => actionToExecute(x.RuleParameters));
            }
            catch { }
        }
    }
}
