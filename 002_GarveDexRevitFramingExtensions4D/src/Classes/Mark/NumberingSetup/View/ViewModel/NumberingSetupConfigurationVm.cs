/*
 * Backs a numbering setup screen in Revit with view models that sit over a
 * NumberingSetupConfiguration model and choose Sort Mark configurations for structural framing,
 * structural connections, frame hosts and parts. NumberingSetupConfigurationVm builds one
 * SortElementsBySortMarkConfigurationVm per category, fills each group's combo box from the
 * configurations stored under the path held by SortMarkLinkVm, and opens the Sort Mark window when
 * a group's settings command runs. The types share state only through Prism events: SortMarkLinkVm
 * publishes a path-changed event when the location or path changes, NumberingSetupConfigurationVm
 * reloads all four lists and then publishes whether any configuration was found, and
 * SortMarkLinkVm shows or hides its not-found notice from that answer.
 * SortAndNumberingConfigurationVm separately keeps the framing sort options mutually exclusive.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Serialization;
using System.Collections.ObjectModel;
using System.Windows.Data;
using Prism.Events;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using GarveDex.Repository.Common;
using GarveDex.Revit.FramingExtensions4D.Classes.Library;
using System.Windows;
using Autodesk.Revit.DB.Structure;
using MessageBox = System.Windows.Forms.MessageBox;
using MessageBoxIcon = System.Windows.Forms.MessageBoxIcon;
using System.Windows.Input;
using GarveDex.Common.Model;
using GarveDex.CommonControls.Notification;
using GarveDex.Revit.Extentions.Common.Controls.SortMarkClasses.MultiConfig;
using GarveDex.Revit.Extentions.Common.Controls.SortMarkClasses.Config;
using GarveDex.ElementUtils;
using GarveDex.Revit.Extentions.Utilities;
using GarveDex.Revit.FramingExtensions4D.Classes.Mark.Numbering;
using GarveDex.Revit.FramingExtensions4D.Classes.Utils;
using GarveDex.Revit.FramingExtensions4D.SortMark.BuisnessLogic;
using GarveDex.ElementExtentions;
using GarveDex.CollectionExtensions;
using GarveDex.Utilities.WebUtils;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Mark.NumberingSetup.View.ViewModel
{
    public class NumberingSetupConfigurationVm
    {
        /// <summary>
        /// Shared with every child view model, which wrap sub-objects of this model, so their edits
        /// land in this object.
        /// </summary>
        NumberingSetupConfiguration _model;
        private readonly UIApplication _uiApp;
        private readonly Document _doc;
        private readonly IEventAggregator _eventAggregator;

        #region Properties

        public NumberingSetupConfiguration Model
        {
            get { return _model; }
            set { _model = value; }
        }

        public SortElementsBySortMarkConfigurationVm SortStrFamings { get; set; }
        public SortElementsBySortMarkConfigurationVm SortStrConnections { get; set; }
        public SortElementsBySortMarkConfigurationVm SortFrameHosts { get; set; }
        public SortElementsBySortMarkConfigurationVm SortParts { get; set; }
        public SortAndNumberingConfigurationVm SortAndNumbering { get; set; }
        public SortMarkLinkVm LinkToSortMark { get; set; }

        #endregion //Properties

        #region ViewModel

        public NumberingSetupConfigurationVm(NumberingSetupConfiguration model, UIApplication uiApp, IEventAggregator eventAggregator)
        {
            _eventAggregator = eventAggregator;
            // The document is captured once here, so combo box lists are always read against the
            // document active at construction.
            _doc = uiApp.ActiveUIDocument.Document;
            _model = model;
            _uiApp = uiApp;

            // Each group view model wraps the matching sub-configuration of the model; only
            // SortParts gets a header other than the default frame-host caption.
            SortStrFamings = new SortElementsBySortMarkConfigurationVm(_model.SortStrFamings);
            SortStrConnections = new SortElementsBySortMarkConfigurationVm(_model.SortStrConnections);
            SortFrameHosts = new SortElementsBySortMarkConfigurationVm(_model.SortFrameHosts);
            SortParts = new SortElementsBySortMarkConfigurationVm(_model.SortParts);
            SortParts.GroupBoxHeaderDisplayName = FramingLocalizationUtils.GetString("globalCaptionFrameHostPartsSortMark", "");
            SortAndNumbering = new SortAndNumberingConfigurationVm(_model.SortAndNumbering);

            // Created before the first SortMarkConfigurationsPathChanged call below, so its
            // found/none subscriptions are already in place when that call publishes its result.
            LinkToSortMark = new SortMarkLinkVm(_model.LinkToSortMark, eventAggregator);

            #region Button Command
            // These replace the command that each group's constructor assigns, binding every group
            // to its own Revit category; the frame-host category comes from GLOBAL_STATE at the
            // moment the command runs.
            SortStrFamings.SettingsCommand = new Wpf.Extensions.Base.RelayCommand(o =>
            {
                OpenSortMarkWindowAndReloadConfigs(SortStrFamings, BuiltInCategory.OST_StructuralFraming);
            });
            SortStrConnections.SettingsCommand = new Wpf.Extensions.Base.RelayCommand(o =>
            {
                OpenSortMarkWindowAndReloadConfigs(SortStrConnections, BuiltInCategory.OST_StructConnections);
            });
            SortFrameHosts.SettingsCommand = new Wpf.Extensions.Base.RelayCommand(o =>
            {
                OpenSortMarkWindowAndReloadConfigs(SortFrameHosts, GLOBAL_STATE.GetBuiltinCategoryOfTool());
            });
            SortParts.SettingsCommand = new Wpf.Extensions.Base.RelayCommand(o =>
            {
                OpenSortMarkWindowAndReloadConfigs(SortParts, BuiltInCategory.OST_Parts);
            });
            #endregion

            //initital lists initialization
            SortMarkConfigurationsPathChanged();
            // The lists were filled once just above; this unsubscribe-then-subscribe pair leaves
            // one subscription of the reload handler for later path changes.
            _eventAggregator.GetEvent<SortMarkConfigurationsPathChangedEvent>().Unsubscribe((SortMarkConfigurationsPathChanged)
               );
            _eventAggregator.GetEvent<SortMarkConfigurationsPathChangedEvent>().Subscribe((SortMarkConfigurationsPathChanged)
                );
        }
        #endregion

        /// <summary>
        /// Rebuilds all four combo box lists from the current configuration path, then tells
        /// listeners whether anything was found.
        /// </summary>
        public void SortMarkConfigurationsPathChanged()
        {
            

            FillComboboxSource(SortStrFamings, BuiltInCategory.OST_StructuralFraming, _doc);
            FillComboboxSource(SortStrConnections, BuiltInCategory.OST_StructConnections, _doc);
            FillComboboxSource(SortFrameHosts, GLOBAL_STATE.GetBuiltinCategoryOfTool(), _doc);
            FillComboboxSource(SortParts, BuiltInCategory.OST_Parts, _doc);

            
            // Each list always starts with the inserted none entry, so a count above one means at
            // least one real configuration; for example two stored configurations give a count of
            // three.
            if ( SortStrFamings.ComboboxSource.Count > 1
                 || SortStrConnections.ComboboxSource.Count > 1
                 || SortFrameHosts.ComboboxSource.Count > 1
                 || SortParts.ComboboxSource.Count > 1 )
            {
                _eventAggregator.GetEvent<SortMarkConfigurationsSomeConfigurationsFoundEvent>().Publish();
            }
            else
            {
                _eventAggregator.GetEvent<SortMarkConfigurationsNoneConfigurationsFoundEvent>().Publish();
            }
        }

        /// <summary>
        /// Replaces a group's combo box list and then makes its selected items pick up names from
        /// the new list.
        /// </summary>
        private void FillComboboxSource(SortElementsBySortMarkConfigurationVm groupOfSortMarkConfigs,
            BuiltInCategory bic, Document doc)
        {
            // The list goes through null before the new one is assigned, so bindings see it
            // cleared before the rebuilt list arrives.
            groupOfSortMarkConfigs.ComboboxSource = null;
            groupOfSortMarkConfigs.ComboboxSource = GetSortMarkConfigurationsForCategory(doc, bic);

            // Order matters: the Id change handler in the group view model, ItemPropertyChanged,
            // reads the ComboboxSource assigned just above to copy names and reset read-only
            // state.
            if (groupOfSortMarkConfigs.Items.Any())
            {
                groupOfSortMarkConfigs.Items.ForEach(x =>
                {
                    x.Item.Id = x.Item.Id;//to refresh it name
                });
            }

            try
            {
                // Any exception from getting or refreshing the default view is swallowed, leaving
                // the list as it is.
                CollectionViewSource.GetDefaultView(groupOfSortMarkConfigs.Items).Refresh();
            }
            catch
            {

            }
        }

        /// <summary>
        /// Reads the stored configurations for a category, drops entries with Id "-1", sorts by
        /// name and puts a single none entry first; for stored names "B" and "A" the result is
        /// none, A, B.
        /// </summary>
        private ObservableCollection<DisplayModel> GetSortMarkConfigurationsForCategory(Document doc,
            BuiltInCategory bic)
        {

            ObservableCollection<DisplayModel> displayModels = new ObservableCollection<DisplayModel>();
            try
            {
                // The repository is read from the path in the model's Sort Mark link, so switching
                // that path changes which configurations appear.
                var conf = new SMConfigRepository(_model.LinkToSortMark.GetPath(), Category.GetCategory(doc, bic),
                    null, false, true, default(SmConfigType), true);
                displayModels = new ObservableCollection<DisplayModel>(conf.Configurations
                    .Select(
                        x => new DisplayModel(x.Item.ConfigurationGUID, x.Item.ConfigurationName))
                    .Where(x => x.Id != "-1").OrderBy(x => x.Name)
                    .ToList());
            }
            catch
            {

            }
            // Inserted after sorting so the none entry stays at index 0 whatever its localized
            // name is.
            displayModels.Insert(0, new DisplayModel("-1", Ac.Mui.Localization.GetString("cNone")));

            return displayModels;
        }

        /// <summary>
        /// Reloads the group's list after the window call returns, so configurations created or
        /// removed there show up in the combo box.
        /// </summary>
        private void OpenSortMarkWindowAndReloadConfigs(SortElementsBySortMarkConfigurationVm vm, BuiltInCategory bic)
        {
            OpenSortMarkWindowForCategory(bic);
            FillComboboxSource(vm, bic, _doc);
        }

        private void OpenSortMarkWindowForCategory(BuiltInCategory bic)
        {
            OpenSortMarkWindowForCategory(_uiApp, bic, _model.LinkToSortMark.GetPath());
        }

        /// <Summary>
        /// Opens the SortMark window focused on a unique category base of its built-in category.
        /// </Summary>
        public static void OpenSortMarkWindowForCategory(UIApplication uiApp, BuiltInCategory bic, string activeConfigurationPath)
        {
            // This static delegate tells the Sort Mark DTO where configurations live; it stays
            // pointed at this path for later readers until something reassigns it.
            SortMark.Dto.QrBarcodeConfiguration.AcRevitSortMarkCoreCoreGetActiveConfigurationsLocation = () => activeConfigurationPath;

            Category cat = CategoryUtils.GetCategory(uiApp.ActiveUIDocument.Document, bic);
            var sortMarkResult = MarkingController.Init(new DocumentContainer(uiApp, false, true))
                .SetAnalysisCategory(cat)
                .SetByConfigParameterOption(false)
                .InitializeDataForMarking(true);

            // A null result from InitializeDataForMarking ends the call with an information
            // message naming the category, and no sort is started.
            if (sortMarkResult == null)
            {
                MessageBoxUtilities.ShowMessage1(
                    String.Format(FramingLocalizationUtils.GetString("messageNoElementsOfCategory", ""), LabelUtils.GetLabelFor(bic)),
                    MessageBoxIcon.Information);
                return;
            }

            string errMsg = string.Empty;
            MarkingController.SortNew(uiApp, sortMarkResult, ref errMsg, out var marksParameterList,
                activeConfigurationPath,
                activeConfigurationPath,
                false,
                false,
                true);

        }

        /// <Summary>
        /// Opens the SortMark window prompting the category selection. 
        /// It also saves in a relative persisted categories configuration.
        /// </Summary>
        public static BuiltInCategory OpenSortMarkWindowPromptForCategory(UIApplication uiApp, string activeConfigurationPath, Predicate<Category> categoryFilter, bool setByConfigParameterOption = false)
        {
            // Stays INVALID when the data step returns null, so callers can tell that nothing was
            // opened.
            BuiltInCategory bic = BuiltInCategory.INVALID;

            SortMark.Dto.QrBarcodeConfiguration.AcRevitSortMarkCoreCoreGetActiveConfigurationsLocation = () => activeConfigurationPath;

            // No analysis category is set here; the category comes from the prompt, limited to
            // those that pass categoryFilter.
            var sortMarkResult = MarkingController.Init(new DocumentContainer(uiApp, false, true))
                .SetAnalysisCategory(null)
                .SetCategoriesSelectionFilter(categoryFilter)
                .SetByConfigParameterOption(setByConfigParameterOption)
                .InitializeDataForMarking(true);

            if (sortMarkResult == null)
            {
                return bic;
            }

            bic = CategoryUtils.GetBuiltInCategory(sortMarkResult.Cat);

            // Decides which data set is passed to SortNew and the two flags that go with it.
            var hasPersistedConfigs = HasPersistedConfigs(activeConfigurationPath, sortMarkResult.Cat);

            var dataForSorting = sortMarkResult;
            // Without stored configurations the data is built again for the chosen category with
            // InitializeDataForMarking(false); a null result returns the category without sorting.
            if (!hasPersistedConfigs)
            {
                var categoryResult = MarkingController.Init(new DocumentContainer(uiApp, false, true))
                    .SetAnalysisCategory(sortMarkResult.Cat)
                    .SetByConfigParameterOption(false)
                    .InitializeDataForMarking(false);

                if (categoryResult == null)
                {
                    return bic;
                }

                dataForSorting = categoryResult;
            }

            var errMsg = string.Empty;
            // The persisted flag and its negation are passed as the two booleans, so exactly one
            // of them is true on each call.
            MarkingController.SortNew(uiApp, dataForSorting, ref errMsg, out var marksParameterList,
                activeConfigurationPath,
                activeConfigurationPath,
                hasPersistedConfigs,
                !hasPersistedConfigs,
                true);

            return bic;
        }

        /// <summary>
        /// True only when the category has at least one configuration whose GUID is not "-1"; a
        /// null category or any exception while reading gives false.
        /// </summary>
        private static bool HasPersistedConfigs(string activeConfigurationPath, Category category)
        {
            if (category == null)
            {
                return false;
            }

            try
            {
                var conf = new SMConfigRepository(activeConfigurationPath, category,
                    null, false, true, default(SmConfigType), false);
                return conf.Configurations.Any(x => x.Item.ConfigurationGUID != "-1");
            }
            catch
            {
                return false;
            }
        }
    }


    /// <summary>
    /// Wraps the sort-and-numbering options and keeps the four framing sort types mutually
    /// exclusive while the other types stay independent.
    /// </summary>
    public class SortAndNumberingConfigurationVm
    {
        public SortAndNumberingConfiguration Model { get; set; }

        public SortAndNumberingConfigurationVm(SortAndNumberingConfiguration model)
        {
            Model = model;
            //Only one can be selected
            model.Items.ForEach(x => { x.PropertyChanged += IsSelectedChanged; });
        }

        public List<MultiSelectSortNumberItemModel> Items
        {
            get { return Model.Items; }
            set { Model.Items = value; }
        }

        /// <summary>
        /// When a framing option becomes selected, every other framing option is cleared; selecting
        /// SortStrFramingById clears SortStrFramingByAssemblyName if it was set.
        /// </summary>
        private void IsSelectedChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "IsSelected")
            {
                MultiSelectSortNumberItemModel item = sender as MultiSelectSortNumberItemModel;
                if (item != null 
                    && item.IsSelected 
                    && IsFraming(item))
                {
                    //Only one can be selected
                    Model.Items
                        .Where(IsFraming)
                        .Where(x => x.Item != item.Item)
                        .ForEachExt(x => { x.IsSelected = false; });
                }
            }
        }

        /// <summary>
        /// The four sort types treated as one exclusive group.
        /// </summary>
        private static bool IsFraming(MultiSelectSortNumberItemModel item)
        {
            return
                item.Item == SortAndNumberingType.SortStrFramingByAssemblyName
                || item.Item == SortAndNumberingType.SortStrFramingById
                || item.Item == SortAndNumberingType.SortStrFramingByWallMark
                || item.Item == SortAndNumberingType.SortStructuralFramingFromStartToEnd
                ;
        }
    }

    /// <summary>
    /// View model for one category group: a combo box list of available configurations plus the
    /// selected items, which are stored in the underlying model.
    /// </summary>
    public class SortElementsBySortMarkConfigurationVm : Wpf.Extensions.Base.BindableBase
    {
        private readonly SortElementsBySortMarkConfiguration _model;
        /// <summary>
        /// Default header; NumberingSetupConfigurationVm overrides it for the parts group.
        /// </summary>
        string _groupBoxHeaderDisplayName = FramingLocalizationUtils.GetString("globalCaptionFrameHostSortMark", "");
        


        #region Props

        ObservableCollection<DisplayModel> _comboboxSource;
        /// <summary>
        /// Built at run time from the configuration repository, so it is left out of XML
        /// serialization, unlike Items.
        /// </summary>
        [XmlIgnore]
        public ObservableCollection<DisplayModel> ComboboxSource
        {
            get { return _comboboxSource; }
            set
            {
                SetProperty(ref _comboboxSource, value);
            }
        }

        [XmlIgnore]
        public Wpf.Extensions.Base.RelayCommand SettingsCommand { get; set; }
        [XmlIgnore]
        public string DisplayColumnCaption { get; set; } = FramingLocalizationUtils.GetString("globalCaptionSortMarkConfig", "");
        [XmlIgnore]
        public string GroupBoxHeaderDisplayName
        {
            get { return _groupBoxHeaderDisplayName; }
            set
            {
                _groupBoxHeaderDisplayName = value;
            }
        }

        /// <summary>
        /// Passes straight through to the model list, so edits here are what gets persisted.
        /// </summary>
        public List<PersistableConfigurationSelectItemModel> Items
        {
            get { return _model.Items; }
            set { _model.Items = value; }
        }
        #endregion //Props

        public SortElementsBySortMarkConfigurationVm(SortElementsBySortMarkConfiguration model)
        {
            _model = model;

            // Hooks each item's inner Item so that a changed Id re-applies the read-only rule and
            // refreshes names across the whole list.
            _model.Items.ForEach(x => { x.Item.PropertyChanged += ItemPropertyChanged; });
            _model.Items.ForEach(DoNotAllowToSelectNoneItems);

            SettingsCommand = new Wpf.Extensions.Base.RelayCommand(o =>
            {
                MessageBoxUtilities.ShowMessage1("Yahoo!", MessageBoxIcon.Warning);
            });
        }

        /// <summary>
        /// Reacts only to "Id" changes; both passes run over all items, not only the sender.
        /// </summary>
        private void ItemPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Id")
            {
                _model.Items.ForEach(DoNotAllowToSelectNoneItems);
                _model.Items.ForEach(SyncNameWithId);
            }
        }

        /// <summary>
        /// An item pointing at the none entry ("-1") is made read-only and unselected; any other Id
        /// makes it editable again while keeping its selection. State is only written when it
        /// actually changes.
        /// </summary>
        private void DoNotAllowToSelectNoneItems(PersistableConfigurationSelectItemModel persistableConfigurationSelectItemModel)
        {
            if (persistableConfigurationSelectItemModel != null)
            {
                if (persistableConfigurationSelectItemModel.Item.Id == "-1")
                {
                    if (persistableConfigurationSelectItemModel.IsReadOnly == false)
                    {
                        persistableConfigurationSelectItemModel.IsReadOnly = true;
                        persistableConfigurationSelectItemModel.IsSelected = false;
                    }
                }
                else
                {
                    if (persistableConfigurationSelectItemModel.IsReadOnly == true)
                    {
                        persistableConfigurationSelectItemModel.IsReadOnly = false;
                    }
                }
            }
        }

        /// <summary>
        /// Copies the display name from the combo box entry with the same Id; an Id not in the list
        /// keeps its old name. ComboboxSource must be set before any Id changes, which
        /// FillComboboxSource does before touching Ids.
        /// </summary>
        private void SyncNameWithId(PersistableConfigurationSelectItemModel persistableConfigurationSelectItemModel)
        {
            var selectedCombo = ComboboxSource.FirstOrDefault(x => x.Id == persistableConfigurationSelectItemModel.Item.Id);
            if (selectedCombo != null)
            {
                persistableConfigurationSelectItemModel.Item.Name = selectedCombo.Name;
            }
        }
    }


    /// <summary>
    /// View model for where Sort Mark configurations are read from: the location type, the path
    /// item, auto-detection and the visibility of the notices tied to them.
    /// </summary>
    public class SortMarkLinkVm : Wpf.Extensions.Base.BindableBase
    {
        private readonly Document _doc;
        private readonly IEventAggregator _eventAggregator;
        private SortMarkLink _model;
        public SortMarkLink Model
        {
            get { return _model; }
            set { _model = value; }
        }

        public SortMarkConfigurationsLocation ConfigurationLocationType
        {
            get { return _model.ConfigurationLocationType; }
            // Writing the location publishes the path-changed event first, so the combo box lists
            // reload, and then updates the notice before the change notification goes out.
            set
            {
                _model.ConfigurationLocationType = value;
                _eventAggregator.GetEvent<SortMarkConfigurationsPathChangedEvent>().Publish();

                SetSortMarkConfigsNotificationVisibility();

                OnPropertyChanged(nameof(ConfigurationLocationType));
            }
        }

        /// <summary>
        /// The notice is hidden only for the user Sort Mark folder location and shown for every
        /// other location.
        /// </summary>
        private void SetSortMarkConfigsNotificationVisibility()
        {
            if (_model.ConfigurationLocationType == SortMarkConfigurationsLocation.UserSortMarkFolder)
            {
                SortMarkConfigsNotificationVisibility = Visibility.Collapsed;
            }
            else
            {
                SortMarkConfigsNotificationVisibility = Visibility.Visible;
            }
        }

        public string UserSortMarkConfigurationPath => SortMarkLink.GetUserSortMarkPath();

        Wpf.Extensions.Base.RelayCommand _tryToAutoDetectSortMarkCommand;

        public Wpf.Extensions.Base.RelayCommand TryToAutoDetectSortMarkCommand
        {
            get
            {
                // Built on first access and reused afterwards.
                if (_tryToAutoDetectSortMarkCommand == null)
                {
                    _tryToAutoDetectSortMarkCommand = new Wpf.Extensions.Base.RelayCommand(x =>
                    {
                        string path;
                        if (NumberingSetupConfiguration.AutoDetectSortMarkPath(out path))
                        {
                            // The path is written into the first link item, and its Item change
                            // notification then reaches LinkToSortMarkChanged, which publishes the
                            // path-changed event and reloads the lists.
                            _model.Items.FirstOrDefault().Item = path;
                            _model.Items.FirstOrDefault().OnPropertyChanged(nameof(MultiSelectItemWithBrowseCommandModel.Item));
                        }
                        else
                        {
                            MessageBoxUtilities.ShowMessage1("Sort Mark tool not found.", MessageBoxIcon.Warning);
                        }
                    }
                );
                }
                return _tryToAutoDetectSortMarkCommand;
            }
        }

        private Visibility _sortMarkConfigsNotFoundVisibility = Visibility.Collapsed;
        private Visibility _sortMarkConfigsNotificationVisibility = Visibility.Collapsed;

        public string TitleDiscontinuedSM { get; set; } = NotificationWindowManager.DiscontinuedTitleLong("Sort Mark");
        public string OpenMigrationGuideSM { get; set; } = NotificationWindowManager.OpenMigrationGuide();

        /// <summary>
        /// Opens the migration guide page through HttpLinkLauncher.
        /// </summary>
        public ICommand OpenMigrationGuideCommand { get; set; } = new Wpf.Extensions.Base.RelayCommandWithRS(param =>
        {
            HttpLinkLauncher.OpenLink("https://docs.example/documentation/transferring-views-assemblies-and-sort-mark-configurations");
        });

        public SortMarkLinkVm(SortMarkLink model, IEventAggregator eventAggregator)
        {
            _eventAggregator = eventAggregator;
            _model = model;
            // Assumes the model has at least one item; only the first item's path changes trigger
            // a reload.
            _model.Items.FirstOrDefault().PropertyChanged += LinkToSortMarkChanged;

            // These events are published by NumberingSetupConfigurationVm after each reload and
            // drive SortMarkConfigsNotFoundVisibility.
            _eventAggregator.GetEvent<SortMarkConfigurationsSomeConfigurationsFoundEvent>().Unsubscribe((SortMarkConfigurationsSomeConfigurationsFound)
                );
            _eventAggregator.GetEvent<SortMarkConfigurationsSomeConfigurationsFoundEvent>().Subscribe((SortMarkConfigurationsSomeConfigurationsFound)
                );
            _eventAggregator.GetEvent<SortMarkConfigurationsNoneConfigurationsFoundEvent>().Unsubscribe((SortMarkConfigurationsNoneConfigurationsFound)
                );
            _eventAggregator.GetEvent<SortMarkConfigurationsNoneConfigurationsFoundEvent>().Subscribe((SortMarkConfigurationsNoneConfigurationsFound)
                );

            // Sets the starting notice state from the stored location, since the setter that
            // normally does this is not called here.
            SetSortMarkConfigsNotificationVisibility();
        }

        /// <summary>
        /// Only a change to the path item's Item property counts as a path change.
        /// </summary>
        private void LinkToSortMarkChanged(object o, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(MultiSelectItemWithBrowseCommandModel.Item))
            {
                _eventAggregator.GetEvent<SortMarkConfigurationsPathChangedEvent>().Publish();
            }
        }

        public void SortMarkConfigurationsSomeConfigurationsFound()
        {
            SortMarkConfigsNotFoundVisibility = Visibility.Collapsed;
        }
        public void SortMarkConfigurationsNoneConfigurationsFound()
        {
            SortMarkConfigsNotFoundVisibility = Visibility.Visible;
        }

        /// <summary>
        /// Visible when the last reload found no real configuration in any of the four categories,
        /// collapsed otherwise.
        /// </summary>
        public Visibility SortMarkConfigsNotFoundVisibility
        {
            get
            {
                return _sortMarkConfigsNotFoundVisibility;
            }
            set
            {
                SetProperty(ref _sortMarkConfigsNotFoundVisibility, value);
            }
        }

        public Visibility SortMarkConfigsNotificationVisibility
        {
            get
            {
                return _sortMarkConfigsNotificationVisibility;
            }
            set
            {
                SetProperty(ref _sortMarkConfigsNotificationVisibility, value);
            }
        }
    }
}
