/*
 * Edits L-join connection settings as one tab per group of wall types. It keeps three
 * index-aligned lists in step: the model's entries, their
 * ConnectionConfigAndSelectedHostObjectTypeVm wrappers in ConfigsByWallType, and the LJoinInfoVm
 * tabs in ViewModels. AddClicked and RemoveClicked change all three at the same index. Once a wall
 * type is selected in one tab, the manager marks it as not selectable in every other tab. It does
 * this at construction, after each add or remove, and whenever the shared aggregator reports a
 * selection change.
 */
using GarveDex.CollectionExtensions;
using GarveDex.CommonControls.Filtering.Implementations.Persistance;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Connections.Common;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Connections.Common.VM;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Connections.T;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Connections.T.VM;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Joins;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Openings;
using GarveDex.Revit.FramingExtensions4D.Classes.Mark;
using GarveDex.Revit.FramingExtensions4D.Classes.Utils;
using GarveDex.Revit.FramingExtensions4D.Forms;
using GarveDex.Revit.FramingExtensions4D.FramingJoins.JoinTypes;
using GarveDex.Wpf.Extensions.Model;
using GarveDex.Wpf.Extensions.ObservableCollections;
using Autodesk.Revit.DB;
using Prism.Events;
using System;
using System.Collections.ObjectModel;
using System.Linq;

namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Connections.L;

public class LJoinsVmManagerWithWallTypes : SimpleModelWrapper<LConnectionConfiguration>, IJoinManagerAddRemove
{
    private NameIRuleParameterProviderExtended _treeNodeData;
    private readonly DefaultFrameInfo _defaultsFrameInfo;
    private TotalFrame _frame;
    private readonly TypesFilter _typesFilter;
    private readonly bool _extendEndsIsEnabled;
    private readonly IEventAggregator _eventAggregator;
    private readonly BeamTypesCahce _beamCache;
    private readonly Document _doc;
    private readonly WallTypesRepository _availableItemsRepository;

    public ObservableCollection<ConnectionConfigAndSelectedHostObjectTypeVm> ConfigsByWallType { get; set; }

    public ObservableCollection<LJoinInfoVm> ViewModels = [];
    private readonly string _tabDisplayName;
    private readonly WallJoinType _wallJoinType;

    /// <summary>
    /// The order matters: the wrappers must exist before the tabs are built from them. Selection
    /// locks and names are applied only after all tabs are added.
    /// </summary>
    public LJoinsVmManagerWithWallTypes(DefaultFrameInfo defaultsFrameInfo, LConnectionConfiguration model, TypesFilter typesFilter,
        bool extendEndsIsEnabled, IEventAggregator eventAggregator, BeamTypesCahce beamCache, Document doc, WallJoinType wallJoinType)
        : base(model)
    {
        _doc = doc;
        _beamCache = beamCache;
        _eventAggregator = eventAggregator;
        _extendEndsIsEnabled = extendEndsIsEnabled;
        _typesFilter = typesFilter;
        _defaultsFrameInfo = defaultsFrameInfo;
        _availableItemsRepository = WallTypesRepository.Get(_doc);
        _wallJoinType = wallJoinType;

        ConfigsByWallType = [.. model.ConfigsByWallType.Select((ConnectionConfigAndSelectedWallTypes x) =>
        { return new ConnectionConfigAndSelectedHostObjectTypeVm(x, _availableItemsRepository, eventAggregator); })];

        eventAggregator.GetEvent<SelectedWallTypeItemIsSelectedChangedEvent>().Subscribe(ItemIsSelectedChanged);

        foreach (var connection in ConfigsByWallType)
        {
            Add(CreateVm(connection));
        }

        SetIsIsAllowedForSelection();
        UpdateNames();

        _tabDisplayName = WallJoinTypeUtils.GetCaption(wallJoinType);
    }

    public void Add(LJoinInfoVm viewModel)
    {
        ViewModels.Add(viewModel);
    }

    public void UpdateFromRuleParameters()
    {
        try
        {
            ViewModels.ForEachExt(x => { x.UpdateFromRuleParameters(); });
        }
        catch { }
    }

    public LJoinInfoVm CreateVm(ConnectionConfigAndSelectedHostObjectTypeVm lConnection)
    {
        var vm = new LJoinInfoVm(lConnection.Model.Configuration, _wallJoinType, _typesFilter, _extendEndsIsEnabled, _eventAggregator);

        vm.CreateRuleParameters(lConnection.Model, lConnection, _defaultsFrameInfo, _doc, _beamCache, _defaultsFrameInfo.DefaultCommonFramingSettings.ConfigType);
        vm.SetConnectionTab(lConnection.Model);

        return vm;
    }

    /// <summary>
    /// Names depend only on position, whether or not the entry is flagged IsDefault. Index 0 gets
    /// the default-type caption. Index i &gt; 0 gets the frame-host caption, followed by a space
    /// and GetRomanNumberFromIndex(i) when that is not blank.
    /// </summary>
    public void UpdateNames()
    {
        var frameStr = Ac.Mui.Localization.GetString("globalCaptionFrameHostType");

        for (int i = 0; i < ViewModels.Count; i++)
        {
            LJoinInfoVm viewModel = ViewModels[i];
            if (i == 0)
            {
                viewModel.DisplayName = Ac.Mui.Localization.GetString("globalCaptionDefaultType");
            }
            else
            {
                var name = frameStr;
                var romanIndex = NoggingInfoVM.GetRomanNumberFromIndex(i);
                if (!string.IsNullOrWhiteSpace(romanIndex))
                {
                    name += " " + romanIndex;
                }
                viewModel.DisplayName = name;
            }
        }
    }

    /// <summary>
    /// The source tab's edits are pushed into its model first, so the clone carries them. The
    /// clone's wall types are cleared so it claims none that another tab owns. Any exception is
    /// swallowed; a bad index fails at the first indexer, before anything is changed.
    /// </summary>
    public void AddClicked(int selectedTabIndex)
    {
        try
        {
            ViewModels[selectedTabIndex].UpdateFromRuleParameters();

            // The new entry goes on the end of all three lists, so that
            // Model.ConfigsByWallType[k], ViewModels[k] and ConfigsByWallType[k] keep describing
            // the same tab.
            var newLlConnection = Model.ConfigsByWallType[selectedTabIndex].CloneXML();

            newLlConnection.SelectedTypes.SelectedItems.Clear();

            newLlConnection.IsDefault = false;
            newLlConnection.Name = null;

            Model.ConfigsByWallType.Add(newLlConnection);

            var connectionConfigAndSelectedViewModel = new ConnectionConfigAndSelectedHostObjectTypeVm(newLlConnection, _availableItemsRepository, _eventAggregator);

            Add(CreateVm(connectionConfigAndSelectedViewModel));

            ConfigsByWallType.Add(connectionConfigAndSelectedViewModel);

            UpdateNames();

            SetIsIsAllowedForSelection();
        }
        catch { }
    }

    /// <summary>
    /// The default entry can never be removed; a call for it does nothing.
    /// </summary>
    public void RemoveClicked(int selectedTabIndex)
    {
        try
        {
            if (!Model.ConfigsByWallType[selectedTabIndex].IsDefault)
            {
                ViewModels[selectedTabIndex].UpdateFromRuleParameters();

                // This must run before the removal. SetIsIsAllowedForSelection only ever blocks
                // types and never re-enables them, so types held by the removed tab would
                // otherwise stay locked in the other tabs.
                ConfigsByWallType[selectedTabIndex].SelectedTypes.Items.Where(x => x.IsSelected).ForEachExt(x => SetIsSelectableForSameTypeInOtherTabs(x, true));

                Model.ConfigsByWallType.RemoveAt(selectedTabIndex);
                ViewModels.RemoveAt(selectedTabIndex);

                ConfigsByWallType.RemoveAt(selectedTabIndex);

                UpdateNames();

                SetIsIsAllowedForSelection();
            }
        }
        catch { }
    }

    /// <summary>
    /// Wraps this manager in a node captioned by the wall join type. Its single rule parameter
    /// carries the whole ViewModels collection, so each LJoinInfoVm becomes an inner tab.
    /// </summary>
    public RuleParameterProviderBase GetTabs()
    {
        var node = new VmManagerDoubleTab(StudType.VJoinStud, this)
        {
            DisplayName = _tabDisplayName
        };

        node.RuleParameters.Add(new Forms.RP.RuleParameterExtended
        {
            ValueObject = this.ViewModels,
            ToolTipDescription = "TabsInTab"
        });

        return node;
    }

    public void ExecuteOnRuleParameters(Action<ObservableCollectionEx<Forms.RP.RuleParameterExtended>> actionToExecute)
    {
        try
        {
            ViewModels.ForEachExt(x => actionToExecute(x.RuleParameters));
        }
        catch { }
    }

    /// <summary>
    /// The event arrives through the shared aggregator, so changes to items owned by other managers
    /// are filtered out by reference. Selecting a type blocks it in the other tabs, and deselecting
    /// frees it there. Tab colours are then refreshed.
    /// </summary>
    private void ItemIsSelectedChanged(SelectedWallTypeItemVm changedWallType)
    {
        if (changedWallType is not null)
        {
            if (!HasWallTypeItem(changedWallType)) return;
            SetIsSelectableForSameTypeInOtherTabs(changedWallType, !changedWallType.IsSelected);

            ViewModels?.ForEachExt(vm => { vm.UpdateTabColor(); });
        }
    }

    private bool HasWallTypeItem(SelectedWallTypeItemVm item) => ConfigsByWallType.Any(x => x.SelectedTypes.Items.Any(y => y == item));

    /// <summary>
    /// "Other tabs" are those that do not hold this exact item instance. Inside them, items with
    /// the same Guid are updated. Example: type G is selected in tab 1, with allowOther false, so
    /// the G items in tabs 0 and 2 become unselectable.
    /// </summary>
    private void SetIsSelectableForSameTypeInOtherTabs(SelectedWallTypeItemVm item, bool allowOther)
        => ConfigsByWallType
        .Where(x => x.SelectedTypes.Items.All(y => y != item))
        .ForEachExt(x => x.SelectedTypes.Items.Where(y => y.Item.Guid == item.Item.Guid)
        .ForEachExt(y => y.IsAllowedForSelection = allowOther));

    /// <summary>
    /// Rebuilds the locks from the current selections. It only sets them to false, so a type that
    /// is selectable stays selectable unless some tab has selected it.
    /// </summary>
    private void SetIsIsAllowedForSelection()
    {
        foreach (var item in ConfigsByWallType)
        {
            foreach (var selectedWallType in item.SelectedTypes.Items.Where(x => x.IsSelected))
            {
                this.SetIsSelectableForSameTypeInOtherTabs(selectedWallType, false);
            }
        }
    }
}
