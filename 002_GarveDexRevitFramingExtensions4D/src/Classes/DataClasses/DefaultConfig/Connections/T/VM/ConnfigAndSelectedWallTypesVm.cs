/*
 * Builds the WPF view models that let a user give Revit wall joins separate settings for chosen
 * groups of wall types, with one default configuration and any number of added ones, each shown as
 * its own tab. FTJoinsVmManagerWithWallTypes keeps three lists aligned by index: the model's
 * configurations, their wrapper view models and the tab view models built from them. Each
 * wall-type checkbox item publishes a Prism event when its IsSelected changes. The manager reacts
 * by disabling or re-enabling the same wall type in its other tabs, and each SelectedWallTypesVm
 * reacts by rewriting its model's selected items. TJoinInfoVm builds and reads back the rule
 * parameters for a T connection tab and colours its header when wall types are chosen.
 */
using Ac.Mui;
using GarveDex.CollectionExtensions;
using GarveDex.CommonControls.Filtering.Implementations.Persistance;
using GarveDex.Repository.Repositories.Interfaces;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Connections.Common;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Connections.Common.VM;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Joins;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Openings;
using GarveDex.Revit.FramingExtensions4D.Classes.Library;
using GarveDex.Revit.FramingExtensions4D.Classes.Utils;
using GarveDex.Revit.FramingExtensions4D.FramingJoins.Configuration;
using GarveDex.Revit.FramingExtensions4D.FramingJoins.JoinTypes;
using GarveDex.Revit.FramingExtensions4D.Forms;
using GarveDex.Revit.FramingExtensions4D.Forms.RP;
using GarveDex.Wpf.Extensions.Model;
using Ac.Revit.Framing4D.UI.ViewModels;
using Prism.Events;
using System;
using System.Xml.Serialization;
using System.ComponentModel;
using System.Linq;
using GarveDex.Wpf.Extensions.ObservableCollections;
using System.Collections.ObjectModel;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel;
using GarveDex.CommonControls.UI.TreeConfiguration.Classes;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.DB;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing;
using GarveDex.Revit.FramingExtensions4D.Classes.Mark;

namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Connections.T.VM


{
    /// <summary>
    /// Owns the tabs of one wall join type; tab index i refers to the same configuration in
    /// Model.ConfigsByWallType, ConfigsByWallType and ViewModels, and every add or remove touches
    /// all three at that index.
    /// </summary>
    public class FTJoinsVmManagerWithWallTypes : SimpleModelWrapper<FTConnectionConfiguration>, IJoinManagerAddRemove
    {
        private readonly DefaultFrameInfo _defaultsFrameInfo;
        private readonly TypesFilter _typesFilter;
        private readonly bool _extendEndsIsEnabled;
        private readonly IEventAggregator _eventAggregator;
        private readonly BeamTypesCahce _beamCache;
        private readonly Document _doc;
        private readonly IGetRepositoryWithMaybe<HostObjAttributesInfoExtended> _availableItemsRepository;
        /// <summary>
        /// Wrapper view models for Model.ConfigsByWallType, in the same order as the model.
        /// </summary>
        public ObservableCollection<ConnectionConfigAndSelectedHostObjectTypeVm> ConfigsByWallType { get; set; }
        /// <summary>
        /// One tab view model per entry of ConfigsByWallType, at the same index; GetTabs hands this
        /// collection to the UI.
        /// </summary>
        public ObservableCollection<FJoinInfoWPF> ViewModels = new ObservableCollection<FJoinInfoWPF>();
        private readonly string _tabDisplayName;
        private readonly WallJoinType _wallJoinType;

        public FTJoinsVmManagerWithWallTypes(DefaultFrameInfo defaultsFrameInfo, FTConnectionConfiguration model,
            TypesFilter typesFilter, bool extendEndsIsEnabled, IEventAggregator eventAggregator, BeamTypesCahce beamCache, Document doc, WallJoinType wallJoinType)
            : base(model)
        {
            _doc = doc;
            _beamCache = beamCache;
            _eventAggregator = eventAggregator;
            _extendEndsIsEnabled = extendEndsIsEnabled;
            _typesFilter = typesFilter;
            _defaultsFrameInfo = defaultsFrameInfo;

            // One wall-type repository for the document is shared by every configuration wrapper,
            // so all tabs list the same wall types and can be matched by Guid.
            _availableItemsRepository = WallTypesRepository.Get(_doc);
            _wallJoinType = wallJoinType;
            ConfigsByWallType = new ObservableCollection<ConnectionConfigAndSelectedHostObjectTypeVm>(
                model.ConfigsByWallType.Select(x =>
                {
                    return new ConnectionConfigAndSelectedHostObjectTypeVm(x, _availableItemsRepository, eventAggregator);
                }));

            // The aggregator is shared, so this handler also receives changes from items owned by
            // other managers; the handler filters those out.
            eventAggregator.GetEvent<SelectedWallTypeItemIsSelectedChangedEvent>().Subscribe(ItemIsSelectedChanged);

            foreach (var config in ConfigsByWallType)
            {
                Add(CreateVm(config));
            }

            // Applies the one-tab-per-wall-type rule to selections already stored in the model,
            // since building the items publishes nothing for their initial state.
            SetIsIsAllowedForSelection();


            UpdateNames();
            _tabDisplayName = _wallJoinType.GetFreeJoinCaption();

        }

        /// <summary>
        /// Keeps a wall type selectable in only one tab: selecting it disables the item with the
        /// same Guid in the other tabs, and clearing it enables them again.
        /// </summary>
        private void ItemIsSelectedChanged(SelectedWallTypeItemVm changedWallType)
        {
            if (changedWallType == null)
                return;

            // Ignores items from other managers that publish through the same aggregator.
            if (!HasWallTypeItem(changedWallType))
                return;

            SetIsSelectableForSameTypeInOtherTabs(changedWallType, !changedWallType.IsSelected);
            // Tab header colours depend on whether a tab has any selected wall type, so every tab
            // is refreshed after a change.
            ViewModels?.ForEachExt(vm => vm.UpdateTabColor());
        }

        private bool HasWallTypeItem(SelectedWallTypeItemVm item)
        {
            return ConfigsByWallType.Any(x => x.SelectedTypes.Items.Any(y => y == item));
        }

        /// <summary>
        /// Compares by reference to skip the tab that owns the item, then by Guid to find the same
        /// wall type in the other tabs; for example, selecting type G in tab 1 sets
        /// IsAllowedForSelection to false on G in tabs 0 and 2 only.
        /// </summary>
        private void SetIsSelectableForSameTypeInOtherTabs(SelectedWallTypeItemVm item, bool allowOther)
        {
            ConfigsByWallType.Where(x => x.SelectedTypes.Items.All(y => y != item)).ForEachExt(x =>
            {
                x.SelectedTypes.Items.Where(y => y.Item.Guid == item.Item.Guid).ForEachExt(y => y.IsAllowedForSelection = allowOther);
            });
        }

        /// <summary>
        /// Only ever disables; it re-applies the rule after adds and removes, when an earlier
        /// re-enable may have unlocked a type still selected in another tab.
        /// </summary>
        private void SetIsIsAllowedForSelection()
        {
            foreach (var config in ConfigsByWallType)
            {
                var selectedItems = config.SelectedTypes.Items.Where(x => x.IsSelected);
                foreach (var selectedItem in selectedItems)
                {
                    SetIsSelectableForSameTypeInOtherTabs(selectedItem, false);
                }
            }
        }

        public void Add(FJoinInfoWPF viewModel)
        {
            ViewModels.Add(viewModel);
        }
        /// <summary>
        /// Pushes the values edited in each tab back into its configuration; any exception is
        /// caught and ignored.
        /// </summary>
        public void UpdateFromRuleParameters()
        {
            try
            {
                ViewModels.ForEachExt(x =>
                {
                    x.UpdateFromRuleParameters();
                });
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Builds the tab for one configuration from this manager's shared settings, including the
        /// document, beam cache and configuration type.
        /// </summary>
        public FJoinInfoWPF CreateVm(ConnectionConfigAndSelectedHostObjectTypeVm fConnection)
        {
            var vm = new FJoinInfoWPF(_wallJoinType, _typesFilter,
                _extendEndsIsEnabled, _eventAggregator);

            vm.CreateRuleParameters(fConnection.Model, fConnection, _defaultsFrameInfo, _doc, _beamCache, _defaultsFrameInfo.DefaultCommonFramingSettings.ConfigType);

            vm.SetConnectionTab(fConnection.Model);

            return vm;
        }
        /// <summary>
        /// Index 0 is always captioned as the default type; later tabs get the host type caption
        /// plus the appendix from NoggingInfoVM.GetRomanNumberFromIndex(index), left off when that
        /// appendix is blank.
        /// </summary>
        public void UpdateNames()
        {
            for (int index = 0; index < ViewModels.Count; index++)
            {
                string headerString = $"{Localization.GetString("globalCaptionFrameHostType")}";
                var x = ViewModels[index];

                if (index == 0)
                {
                    x.DisplayName = Localization.GetString("globalCaptionDefaultType");
                }
                else
                {
                    string empendix = NoggingInfoVM.GetRomanNumberFromIndex(index);
                    if (!string.IsNullOrWhiteSpace(empendix))
                    {
                        headerString = headerString + $" {empendix}";
                    }
                    x.DisplayName = headerString;
                }
            }
        }

        /// <summary>
        /// Adds a tab that copies the settings of the selected tab but starts with no wall types
        /// chosen.
        /// </summary>
        public void AddClicked(int selectedTabIndex)
        {
            try
            {

                // Saves the tab's pending edits first so the XML clone carries the values shown on
                // screen.
                ViewModels[selectedTabIndex].UpdateFromRuleParameters();
                var clonedConfig = Model.ConfigsByWallType[selectedTabIndex].CloneXML();
                // Wall types may belong to only one tab, so the copy keeps none of the source's
                // selections and is never the default.
                clonedConfig.SelectedTypes.SelectedItems.Clear();

                clonedConfig.IsDefault = false;
                clonedConfig.Name = null;
              
                // Appended to all three lists, keeping the indices aligned, so the new tab is
                // always last.
                Model.ConfigsByWallType.Add(clonedConfig);
                var newConfigVm = new ConnectionConfigAndSelectedHostObjectTypeVm(clonedConfig, _availableItemsRepository, _eventAggregator);
                Add(CreateVm(newConfigVm));
               
                ConfigsByWallType.Add(newConfigVm);
                UpdateNames();
                // Disables, in the new tab, the wall types already selected in other tabs.
                SetIsIsAllowedForSelection();
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Removes the selected tab unless it holds the default configuration; an out-of-range
        /// index or any other exception is caught and ignored.
        /// </summary>
        public void RemoveClicked(int selectedTabIndex)
        {
            try
            {

                if (!Model.ConfigsByWallType[selectedTabIndex].IsDefault)
                {
                    ViewModels[selectedTabIndex].UpdateFromRuleParameters();

                    // Releases the removed tab's wall types for the other tabs; ToList takes a
                    // snapshot of the selected items before the loop starts changing flags.
                    foreach (var selectedItem in ConfigsByWallType[selectedTabIndex].SelectedTypes.Items.Where(x => x.IsSelected).ToList())
                    {
                        SetIsSelectableForSameTypeInOtherTabs(selectedItem, true);
                    }

                    // Removed at the same index from all three lists to keep them aligned.
                    Model.ConfigsByWallType.RemoveAt(selectedTabIndex);
                    ViewModels.RemoveAt(selectedTabIndex);
                    ConfigsByWallType.RemoveAt(selectedTabIndex);
                    UpdateNames();
                    // Re-disables any type that the release above enabled but that a third tab
                    // still has selected.
                    SetIsIsAllowedForSelection();
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Wraps this manager in one outer tab whose single rule parameter carries the collection
        /// of inner tabs.
        /// </summary>
        public RuleParameterProviderBase GetTabs()
        {
            var vmTabs = new VmManagerDoubleTab(Mark.StudType.WallEndFEnd, this) { DisplayName = _tabDisplayName };


            vmTabs.RuleParameters.Add(new RuleParameterExtended()
            {
                ValueObject = ViewModels,
                ToolTipDescription = "TabsInTab"
            });
            return vmTabs;
        }

        /// <summary>
        /// Asks each tab to refresh its beam-type rule parameters under its group name.
        /// </summary>
        internal void RetrigerBeamType()
        {
            try
            {
                ViewModels.ForEachExt(x =>
                {
                    DefaultFrameInfoWPF.ReTriggerFrameJoinBeamTypes(x.RuleParameters, x.GroupName);
                });
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Runs the given action on each tab's rule parameter collection; exceptions are caught and
        /// ignored.
        /// </summary>
        public void ExecuteOnRuleParameters(Action<ObservableCollectionEx<RuleParameterExtended>> actionToExecute)
        {
            try
            {
                ViewModels.ForEachExt(x =>
                {
                    actionToExecute.Invoke(x.RuleParameters);
                });
            }
            catch (Exception)
            {

            }
        }
    }
    /// <summary>
    /// Prism event carrying the wall-type item whose IsSelected changed.
    /// </summary>
    public class SelectedWallTypeItemIsSelectedChangedEvent : PubSubEvent<SelectedWallTypeItemVm>
    {


    }

    /// <summary>
    /// Checkbox item for one wall type; the manager turns IsAllowedForSelection off when the same
    /// type is selected in another tab.
    /// </summary>
    public class SelectedWallTypeItemVm : SelectItemModel<HostObjAttributesInfoExtended>
    {
        private readonly IEventAggregator _eventAggregator;
        /// <summary>
        /// Starts true, so every item is selectable until the manager applies its rule.
        /// </summary>
        private bool _isAllowedForSelection = true;

        public bool IsAllowedForSelection
        {
            get
            {
                return _isAllowedForSelection;
            }
            set
            {
                SetProperty(ref _isAllowedForSelection, value);
            }
        }
        public SelectedWallTypeItemVm(HostObjAttributesInfoExtended item, bool isSelected, IEventAggregator eventAggregator) : base(item, isSelected)
        {
            _eventAggregator = eventAggregator;
            // Attached after the base constructor has stored isSelected, so the initial state does
            // not publish the event.
            base.PropertyChanged += ItemOnPropertyChanged;
        }

        /// <summary>
        /// Publishes only IsSelected changes, so setting IsAllowedForSelection does not start
        /// another round of event handling.
        /// </summary>
        private void ItemOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(IsSelected))
            {
                _eventAggregator.GetEvent<SelectedWallTypeItemIsSelectedChangedEvent>().Publish(sender as SelectedWallTypeItemVm);
            }
        }
    }
    /// <summary>
    /// Lists every wall type from the repository as a checkbox and keeps the model's SelectedItems
    /// equal to the checked ones.
    /// </summary>
    public class SelectedWallTypesVm : SimpleModelWrapper<WallTypeSelectedItems>
    {
        private readonly IEventAggregator _eventAggregator;
        public SelectedWallTypesVm(WallTypeSelectedItems model,
            IGetRepositoryWithMaybe<HostObjAttributesInfoExtended> availableItemsRepository, IEventAggregator eventAggregator) : base(model)
        {
            _availableItemsRepository = availableItemsRepository;
            _eventAggregator = eventAggregator;
            _items = GetAvailableItems(model);
            _eventAggregator.GetEvent<SelectedWallTypeItemIsSelectedChangedEvent>().Subscribe(ItemIsSelectedChanged);
        }

        /// <summary>
        /// Ignores which item changed and rebuilds the whole selection from its own items, so
        /// events from other tabs only cause a recount.
        /// </summary>
        private void ItemIsSelectedChanged(SelectedWallTypeItemVm args)
        {
            Model.SelectedItems = Items.Where(x => x.IsSelected).Select(x => x.Item).ToList();
        }

        private readonly IGetRepositoryWithMaybe<HostObjAttributesInfoExtended> _availableItemsRepository;
        private ObservableCollectionEx<SelectedWallTypeItemVm> _items;

        public ObservableCollectionEx<SelectedWallTypeItemVm> Items
        {
            get
            {
                return _items;
            }
            set
            {
                SetProperty(ref _items, value);
            }
        }
        /// <summary>
        /// An item is created checked when the model already contains that wall type.
        /// </summary>
        private ObservableCollectionEx<SelectedWallTypeItemVm> GetAvailableItems(WallTypeSelectedItems model)
        {

            return new ObservableCollectionEx<SelectedWallTypeItemVm>(_availableItemsRepository.Get().Select(x => new SelectedWallTypeItemVm(x, model.Contains(x), _eventAggregator)).ToList());
        }
    }

   
    /// <summary>
    /// Wraps a T connection configuration together with the wall types it applies to.
    /// </summary>
    public class TConnectionConfigAndSelectedWallTypesVm : SimpleModelWrapper<TConnectionConfigAndSelectedWallTypes>
    {
        public TConnectionConfigAndSelectedWallTypesVm(TConnectionConfigAndSelectedWallTypes model,
            IGetRepositoryWithMaybe<HostObjAttributesInfoExtended> availableItemsRepository,
            IEventAggregator eventAggregator) : base(model)
        {
            SelectedTypes = new SelectedWallTypesVm(model.SelectedTypes, availableItemsRepository, eventAggregator);
        }
        /// <summary>
        /// Read and written through the wrapper's value store and not serialized to XML.
        /// </summary>
        [XmlIgnore]
        public RotatableConnectionBase TConfiguration
        {
            get
            {
                return GetValue<RotatableConnectionBase>();
            }
            set
            {
                SetValue<RotatableConnectionBase>(value);
            }
        }

        public SelectedWallTypesVm SelectedTypes { get; set; }
    }
    /// <summary>
    /// Tab view model for T connection settings, in the group "T Connections" with T-join studs.
    /// </summary>
    public class TJoinInfoVm : RotatableConnectionBaseVM
    {
        public TJoinInfoVm(TypesFilter typesFilter, bool extendEndsEnabled, IEventAggregator eventAggregator) : base(typesFilter, extendEndsEnabled, eventAggregator)
        {
            GroupName = "T Connections";
            StudsType = Mark.StudType.TJoinStud;
        }

        /// <summary>
        /// Builds the parameters for one T connection configuration in the defaults: the
        /// configuration's settings, the wall-type picker for non-default tabs, and the blocking
        /// and link-to-wall parameters.
        /// </summary>
        public void CreateRuleParameters(TConnectionConfigAndSelectedWallTypes tConnection,
            TConnectionConfigAndSelectedWallTypesVm wallTypesVm,
            DefaultFrameInfo dfi,
            Document doc2, BeamTypesCahce beamCache2,
            GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config.ConfigurationType ct2,
            IGetRepositoryWithMaybe<HostObjAttributesInfoExtended> availableWallTypesRepo)
        {
            var dwf = dfi.DefaultWallFrame;
            var materialType = GLOBAL_STATE.GetCurrentStructuralMaterialType();
            Init(doc2, beamCache2, ct2, tConnection.TConfiguration, materialType, WallJoinType.T);

            // The default tab applies to all wall types, so only added tabs get the wall-type
            // picker and a header colour based on it.
            if (!tConnection.IsDefault)
            {
                RuleParameters.Add(new RuleParameterExtended()
                {
                    Name = "TConnectionWallTypeMapping",
                    ValueObject = wallTypesVm
                });
                UpdateTabColor();
            }

            // Whether blocking parameters apply is taken from the T-join type of the default wall
            // frame, not from this configuration.
            var jti = TJoinConfigurationBase.IsBlockingAndDistance(dwf.TJoinType);
            CreateBlockRuleParameters(jti);
            CreateLinkToWallRuleParameters(null);


        }
        /// <summary>
        /// Colours the header green and semi-bold when the wall-type picker has at least one
        /// checked type; the default tab, lacking a picker, stays default-coloured.
        /// </summary>
        public void UpdateTabColor()
        {
            try
            {
                var valueObject = RuleParameters.FindParameter("TConnectionWallTypeMapping")?.ValueObject as TConnectionConfigAndSelectedWallTypesVm;
                if (valueObject != null && valueObject.SelectedTypes.Items.Any(x => x.IsSelected == true))
                {
                    this.CustomTabHeaderColor = CustomTabControlHeaderColor.GreenHighLightedFontSemiBold;
                }
                else
                {
                    this.CustomTabHeaderColor = CustomTabControlHeaderColor.Default;
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Returns null when the value passes, and replaces any message with the positive-number
        /// message when ValidateDouble returns 0.
        /// </summary>
        public string Validate(RuleParameterExtended rp)
        {
            string message = null;

            if (rp.ValidateDouble(dvo, out message) == 0.0f)
            {
                message = Localization.GetString("messageEnterPossitiveNumericValue");
            }

            return message;
        }
        /// <summary>
        /// Reads the link-to-wall values first, then the blocking values, back from the rule
        /// parameters.
        /// </summary>
        public void UpdateFromRuleParameters()
        {
            UpdateLinkToWallRuleParameters();
            UpdateBlockRuleParameters();
        }

        /// <summary>
        /// Runs the same link-to-wall then blocking updates as the parameterless overload.
        /// </summary>
        public void UpdateFromRuleParameters(TJoinInfo tJoinInfooo, Document doc)
        {
            UpdateLinkToWallRuleParameters();
            UpdateBlockRuleParameters();
        }

        /// <summary>
        /// Builds the parameters for one T join instance rather than for the defaults; the extra
        /// true passed to Init and isInstance mark instance editing.
        /// </summary>
        internal void CreateRuleParameters(TJoinInfo tJoinInfooo, Document doc2, TotalFrame frame, BeamTypesCahce beamCache2,
            GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config.ConfigurationType ct2)
        {
            var materialType = GLOBAL_STATE.GetCurrentStructuralMaterialType();
            Init(doc2, beamCache2, ct2, tJoinInfooo.ConnectionConfig, materialType, WallJoinType.T, true);

            // Here blocking follows the join's own type, where the defaults version used the
            // default wall frame's type.
            var jti = TJoinConfigurationBase.IsBlockingAndDistance(tJoinInfooo.JoinType);
            CreateBlockRuleParameters(jti);

            CreateLinkToWallRuleParameters(frame.DefaultFrameInfo, isInstance: true);


        }

        /// <summary>
        /// Handles changes only from rule parameters; the base handling runs first, then a T-join
        /// type change shows or hides the blocking parameters.
        /// </summary>
        public override void PropertyChangedMy(object sender, PropertyChangedEventArgs e)
        {
            var senderRP = (sender as RuleParameterExtended);
            if (senderRP != null)
            {
                try
                {
                    base.PropertyChangedMy(sender, e);
                    if (senderRP.Name == "ruleTJoinType")
                    {
                        // The parameter's text must parse as a TJoinType name; a failed parse is
                        // caught and ignored, leaving visibility unchanged.
                        var ji = TJoinConfigurationBase.IsBlockingAndDistance((TJoinType)Enum.Parse(typeof(TJoinType), senderRP.GetValueString()));
                        SetBlockingRuleParametersVisibility(ji);
                    }
                }
                catch (Exception)
                {

                }
            }
        }

  

    }


}
