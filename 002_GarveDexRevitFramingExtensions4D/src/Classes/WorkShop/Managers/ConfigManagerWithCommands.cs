/*
 * Acts as the WPF view-model over an assembly-view configuration. It exposes cached commands that
 * add, duplicate, delete and reorder rows of the current configuration's AssemblyViewConfigItems
 * list, and that open the dimensioning and tagging editors. The list-editing actions fetch the
 * configuration through GetCurentConfig from the base ConfigManager, change its list in place, and
 * then call RefreshAssemblyViews, which republishes CurrentConfig and a fresh ASSEMBLY_VIEWS
 * snapshot through PropertyChanged. New and duplicated rows go through InitNewItemBeforeAdd, which
 * borrows the document and template lists from an existing row, and then through OnNewItemAdded,
 * which wires change events and tagging data. Many steps catch and discard exceptions, so a failed
 * action often leaves the list as it was and shows no message.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Autodesk.Revit.DB;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Global.Measure.CutParser.Model;
using GarveDex.Revit.FramingExtensions4D.Forms;
using GarveDex.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ModelWrappers;
using GarveDex.Revit.FramingExtensions4D.Forms.SmartAssemblies;
using GarveDex.Revit.FramingExtensions4D.Forms.SmartAssemblies.DimensioningConfig;
using GarveDex.Revit.FramingExtensions4D.Classes.Dimensions;
using GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.VM;
using GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.SmartTags;
using GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.SmartViews;
using GarveDex.Utilities.SerializationUtils;
using GarveDex.Wpf.Extensions.Base;
using GarveDex.Revit.Extentions;
using GarveDex.Utilities;
using Autodesk.Revit.Attributes;
using GarveDex.CollectionExtensions;
using GarveDex.Repository.Configuration;
using GarveDex.Geometry;

namespace GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.Managers
{
    /// <summary>
    /// Adds bindable commands and change notification to ConfigManager. The rows it edits belong to
    /// the base's current configuration; this class keeps only UI-facing snapshots and settings.
    /// </summary>
    public class ConfigManagerWithCommands : ConfigManager, INotifyPropertyChanged
    {
        // ==================== Fields ====================

        public string CurrentConfigFullPath
        {
            get { return _currentConfigFullPath; }
            set { _currentConfigFullPath = value; }
        }

        public string CurrentTemplateProjectFullPath
        {
            get { return _currentTemplateProjectFullPath; }
            set { _currentTemplateProjectFullPath = value; }
        }

        /// <summary>
        /// Editor callback. The bool is always passed as false here. The object is either a Tuple
        /// of copied configurations and a start index, or a configuration name string.
        /// ShowEditDimensioning does nothing while this is null.
        /// </summary>
        public Func<bool, object, bool?> ShowDimensionigWindow;

        /// <summary>
        /// Binding snapshot of the configuration rows; RefreshAssemblyViews replaces it rather than
        /// editing it.
        /// </summary>
        private ObservableCollection<AssemblyViewConfigItem> _ASSEMBLY_VIEWS;

        private ICommand _delete;
        private ICommand _duplicate;
        private ICommand _editDimensioning;
        private ICommand _editDimensioningSD;
        private ICommand _editTagging;
        private ICommand _moveDown;
        private ICommand _moveUp;
        private ICommand _new;
        private ICommand _newSheet;
        private ICommand _newSchedule;

        /// <summary>
        /// Optional tagging editor callback; while it is null, EditTaggingVisibility is Collapsed
        /// and ShowTagging does nothing.
        /// </summary>
        private Action _showSTagsAction;

        /// <summary>
        /// Configuration last published by RefreshAssemblyViews and exposed as CurrentConfig.
        /// </summary>
        private DefaultWorkShopmanager CURRENT_Config;

        /// <summary>
        /// Both paths are resolved once, when the instance is built, and are read and written
        /// through CurrentConfigFullPath and CurrentTemplateProjectFullPath.
        /// </summary>
        public string _currentConfigFullPath = GLOBAL_PARAMETERS.GetWorkshopDrawingConfigurationPath();
        public string _currentTemplateProjectFullPath = ConfigureRevitTemplateFilesConfig.GetTemplateFileIfExists();

        /// <summary>
        /// Column visibility and dynamic update settings are also loaded once at construction;
        /// nothing in this class reloads them.
        /// </summary>
        private SmartAssembliesWindowColumnVisibility _columnVisibility
            = SmartAssembliesWindowColumnVisibility.GetColumnVisibility();

        private AssembliesDynamicUpateSettings _dynamicUpateSettings = AssembliesDynamicUpateSettings.Get();

        // ==================== Constructors ====================

        public ConfigManagerWithCommands(MainWindow form, Document doc, string currentConfigurationName) : base(form, doc, currentConfigurationName)
        {
            // base handles initialization
        }

        /// <summary>
        /// Both constructors leave all setup to ConfigManager; ASSEMBLY_VIEWS and CurrentConfig
        /// stay null until RefreshAssemblyViews first runs.
        /// </summary>
        public ConfigManagerWithCommands(MainWindow form, Document doc, AssemblyViewInstanceConfig configurationInstance) : base(form, doc, configurationInstance)
        {
            // base handles initialization
        }

        /// <summary>
        /// Setting the action raises no PropertyChanged, so a binding to EditTaggingVisibility that
        /// has already been evaluated is not told of the change.
        /// </summary>
        public void SetShowSTagsAction(Action action)
        {
            _showSTagsAction = action;
        }

        // ==================== INotifyPropertyChanged Implementation ====================

        public event PropertyChangedEventHandler PropertyChanged;

        // ==================== Commands ====================

        public ObservableCollection<AssemblyViewConfigItem> ASSEMBLY_VIEWS
        {
            get { return _ASSEMBLY_VIEWS; }
            set { _ASSEMBLY_VIEWS = value; }
        }

        /// <summary>
        /// Each command is created on first read and then cached; the setter replaces the cached
        /// instance. Delete and Duplicate are enabled only while some row is selected.
        /// </summary>
        public ICommand Delete
        {
            get
            {
                if (_delete == null)
                {
                    _delete = new RelayCommandWithRS(
                        param => RemoveItem(),
                        param => IsAnySelected());
                }
                return _delete;
            }

            set { _delete = value; }
        }

        public ICommand Duplicate
        {
            get
            {
                if (_duplicate == null)
                {
                    _duplicate = new RelayCommandWithRS(
                        param => DuplicateItem(),
                        param => IsAnySelected());
                }
                return _duplicate;
            }

            set { _duplicate = value; }
        }

        /// <summary>
        /// MoveDown and MoveUp are enabled only while a selected row is not a sheet; a selection
        /// made only of sheet rows disables both.
        /// </summary>
        public ICommand MoveDown
        {
            get
            {
                if (_moveDown == null)
                {
                    _moveDown = new RelayCommandWithRS(
                        param => MoveItemDown(),
                        param => IsAnySelectedNotSheet());
                }
                return _moveDown;
            }
            set { _moveDown = value; }
        }

        public ICommand MoveUp
        {
            get
            {
                if (_moveUp == null)
                {
                    _moveUp = new RelayCommandWithRS(
                        param => MoveItemUp(),
                        param => IsAnySelectedNotSheet());
                }
                return _moveUp;
            }
            set { _moveUp = value; }
        }

        /// <summary>
        /// New adds a material view row, and its enablement does not depend on the selection.
        /// </summary>
        public ICommand New
        {
            get
            {
                if (_new == null)
                {
                    _new = new RelayCommandWithRS(
                        param => AddNewItem(viewType: RevitAssemblyViewType.MATERIAL));
                }
                return _new;
            }
            set { _new = value; }
        }

        public ICommand NewSheet
        {
            get
            {
                if (_newSheet == null)
                {
                    _newSheet = new RelayCommandWithRS(
                        param => AddNewItemSheet());
                }
                return _newSheet;
            }
            set { _newSheet = value; }
        }

        public ICommand NewSchedule
        {
            get
            {
                if (_newSchedule == null)
                {
                    _newSchedule = new RelayCommandWithRS(
                        param => AddNewItemSchedule());
                }
                return _newSchedule;
            }
            set { _newSchedule = value; }
        }

        /// <summary>
        /// EditDimensioning goes through the ShowDimensionigWindow callback, whereas
        /// EditDimensioningSD uses FramingAssemblyDimensionConfigurationsShower directly.
        /// </summary>
        public ICommand EditDimensioning
        {
            get
            {
                if (_editDimensioning == null)
                {
                    _editDimensioning = new RelayCommandWithRS(
                        param => ShowEditDimensioning());
                }
                return _editDimensioning;
            }
            set { _editDimensioning = value; }
        }

        public ICommand EditDimensioningSD
        {
            get
            {
                if (_editDimensioningSD == null)
                {
                    _editDimensioningSD = new RelayCommandWithRS(
                        param => ShowEditDimensioningSD());
                }
                return _editDimensioningSD;
            }
            set { _editDimensioningSD = value; }
        }

        public Visibility EditTaggingVisibility
        {
            get
            {
                if (_showSTagsAction == null) return Visibility.Collapsed;
                return Visibility.Visible;
            }
        }

        public ICommand EditTagging
        {
            get
            {
                if (_editTagging == null)
                {
                    _editTagging = new RelayCommandWithRS(
                        param => ShowTagging());
                }
                return _editTagging;
            }
            set { _editTagging = value; }
        }

        // ==================== Public Properties ====================

        public DefaultWorkShopmanager CurrentConfig
        {
            // The setter raises nothing; RefreshAssemblyViews raises the change itself after
            // assigning it.
            get { return CURRENT_Config; }
            set { CURRENT_Config = value; }
        }

        public AssembliesDynamicUpateSettings DynamicUpateSettings
        {
            get { return _dynamicUpateSettings; }
            set { _dynamicUpateSettings = value; }
        }

        public SmartAssembliesWindowColumnVisibility ColumnVisibility
        {
            get { return _columnVisibility; }
            set { _columnVisibility = value; }
        }

        // ==================== Public Methods ====================

        public void AddNewItemSheet()
        {
            AddNewItem(viewType: RevitAssemblyViewType.SHEET);
        }

        public void AddNewItemSchedule()
        {
            AddNewItem(viewType: RevitAssemblyViewType.SCHEDULE_PART);
        }

        /// <summary>
        /// Places a new row after the first selected row, or appends it when nothing is selected or
        /// the selected row is last. Where allowed, it copies templates from that row, then
        /// refreshes the bindings and wires the row. Exceptions from these outer steps are shown in
        /// a message box.
        /// </summary>
        public void AddNewItem(RevitAssemblyViewType viewType = RevitAssemblyViewType.MATERIAL)
        {
            try
            {
                var currentConfig = GetCurentConfig() as DefaultWorkShopmanager;
                AssemblyViewConfigItem newItem = new AssemblyViewConfigItem(viewType, true, "NEW");
                newItem.CropSettingsViews = CropSettingsViews;

                // currentConfig may be null. Then no row counts as selected and the index stays
                // -1; the private AddNewItem swallows the null access, so nothing is added.
                var lastSelectedItem = currentConfig?.AssemblyViewsConfig.AssemblyViewConfigItems.FirstOrDefault(x => x.IsSelected);

                // -1 mean add at the end
                int index = -1;
                // Example: with five rows and the third (index 2) selected, index becomes 3 and
                // the row is inserted right after it. With the fifth (index 4) selected, 4 + 1 ==
                // 5, so index becomes -1 and the row is appended.
                try
                {
                    if (lastSelectedItem != null)
                    {
                        index = currentConfig.AssemblyViewsConfig.AssemblyViewConfigItems.IndexOf(lastSelectedItem);

                        // if is last item then also set to minus one -- add at the end
                        if ((index + 1) == currentConfig.AssemblyViewsConfig.AssemblyViewConfigItems.Count)
                        {
                            index = -1;
                        }
                        else
                        {
                            index++;
                        }
                    }
                }
                catch
                {

                }

                // A sheet row is built instead when a sheet is selected or a sheet was asked for,
                // so adding a material view while a sheet is selected yields another sheet.
                if (lastSelectedItem is AssemblyViewSheetConfigItem || viewType == RevitAssemblyViewType.SHEET)
                {
                    newItem = new AssemblyViewSheetConfigItem(null, RevitAssemblyViewType.SHEET, true, "NEW", Doc, null);
                }

                AddNewItem(currentConfig, newItem, index);

                // Templates are copied when a sheet was asked for, or when the selected row is not
                // a sheet. Asking for a material view or a schedule while a sheet is selected
                // copies nothing.
                if (lastSelectedItem != null && (viewType == RevitAssemblyViewType.SHEET || (lastSelectedItem is AssemblyViewSheetConfigItem) == false))
                {
                    CopyFromSelected(lastSelectedItem, newItem);
                }

                // The copy runs after the insert. The template lists are therefore already set by
                // InitNewItemBeforeAdd, and CopyFromSelected only overwrites the template objects
                // and their chosen ids.
                RefreshAssemblyViews();

                OnNewItemAdded(currentConfig, newItem);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Opens the dimensioning editor in one of two modes. When the instance holds
        /// DimensionConfigurations, it edits copies of them and starts on the selected row's
        /// configuration; otherwise it passes the selected row's template name. Any exception ends
        /// the method silently, including a null dialog result in the first mode, which throws at
        /// result.Value.
        /// </summary>
        public void ShowEditDimensioning()
        {
            try
            {
                if (ShowDimensionigWindow != null)
                {
                    var currentConfig = GetCurentConfig() as DefaultWorkShopmanager;

                    var item = currentConfig.AssemblyViewsConfig.AssemblyViewConfigItems.Find(x => x.IsSelected);

                    string selectedConfigurationName = "";
                    int index = -1;

                    // i is the instance's configuration list; a null or empty list selects the
                    // name-based mode.
                    var i = _configurationInstance?.DimensionConfigurations;
                    if (item != null)
                    {
                        if (i != null && i.Count > 0)
                        {
                            // Matches by the GUID of the row's dimensioning template. No match
                            // gives -1, which is clamped to 0 below, so the editor opens on the
                            // first configuration.
                            index = i.FindIndex(dc => dc.GUID == item.DimensioningTemplate.DimensioningGUID.GUID);
                        }
                        else
                        {
                            try
                            {
                                // Looks the GUID up in the row's own template list to get a
                                // display name; if nothing matches, the name stays empty.
                                var guidAndName = item.DimensioningTemplate.AllTemplates.FirstOrDefault(x => x.GUID == item.DimensioningTemplate.DimensioningGUID.GUID);
                                if (guidAndName != null) selectedConfigurationName = guidAndName.Name;
                            }
                            catch
                            {

                            }
                        }
                    }

                    bool? result = null;
                    if (i != null && i.Count > 0)
                    {
                        // The editor works on per-item copies, so cancelling leaves the instance's
                        // configurations untouched. Only a true result replaces the whole list
                        // with the edited copies.
                        var smartAssembliesSettingsVMsCopy = CopyDimensioningConfigs();
                        index = Math.Max(index, 0);
                        result = ShowDimensionigWindow(arg1: false, Tuple.Create(smartAssembliesSettingsVMsCopy, index));

                        if (result.Value)
                        {
                            _configurationInstance.DimensionConfigurations.Clear();
                            _configurationInstance.DimensionConfigurations.AddRange(smartAssembliesSettingsVMsCopy);
                        }
                    }
                    else
                    {
                        result = ShowDimensionigWindow(arg1: false, selectedConfigurationName);
                    }

                    // index can still be -1 only on the name-based path, because the other path
                    // clamps it to 0. This refresh of row templates therefore runs only after a
                    // confirmed name-based edit.
                    if (result.HasValue && result.Value && index == -1)
                    {
                        // The cache is refreshed here only when the framing dimensioning system is
                        // off.
                        if (!GLOBAL_SETTINGS.UseFramingDimensioningSystem)
                        {
                            SmartAssembliesCache.RefreshDimensioningConfigsCache();
                        }

                        currentConfig.AssemblyViewsConfig.SetAllDimensioningAndTaggingTemplates(Doc);

                        RefreshAssemblyViews();
                    }
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Opens the framing dimensioning configuration window on the selected row's current
        /// configuration name, which is empty when any link in that chain is null. Rows are
        /// reconciled only when the returned list looks like exactly one deletion.
        /// </summary>
        public void ShowEditDimensioningSD()
        {
            var currentConfig = GetCurentConfig() as DefaultWorkShopmanager;
            var item = currentConfig.AssemblyViewsConfig.AssemblyViewConfigItems.Find(x => x.IsSelected);

            string currentlySelectedDimensioningConfigurationName1 = item?.SmartDimensionsConfiguration?.Configuration?.ConfigurationName ?? "";

            FramingAssemblyDimensionConfigurationsShower framingAssemblyDimensionConfigurationsShower
                = new FramingAssemblyDimensionConfigurationsShower();

            framingAssemblyDimensionConfigurationsShower.ShowDimensioningConfigWindow(false, currentlySelectedDimensioningConfigurationName1,
                out string lastSelectedConfigurationName,
                out ObservableCollection<MeasureConfigurationWrapper> configurationsWrappers);

            // if not all configurations are deleted
            // then if user deleted all configurations remove this section - it will be replaced with default
            if (configurationsWrappers != null)
            {
                try
                {
                    // before is the available-item list of the first row whose combobox view model
                    // has items. Those view models have not been re-initialised yet, so the list
                    // reflects the state before the window opened.
                    var before = currentConfig.AssemblyViewsConfig.AssemblyViewConfigItems
                        .FirstOrDefault(x => x.SmartDimensionsConfigurationVm != null&& x.SmartDimensionsConfigurationVm.AvailableItems.Any())?
                        .SmartDimensionsConfigurationVm.AvailableItems;

                    if (before != null)
                    {
                        // Example: before holds A, B, C and the window returns A, C. Every
                        // returned name existed before, and 2 == 3 - 1, so the cache and rows are
                        // refreshed. Additions, renames or several deletions fail this test, and
                        // nothing is refreshed.
                        if (configurationsWrappers.All(x => before.Any(b => b.Name == x.Name)) &&
                            configurationsWrappers.Count == before.Count - 1)
                        {
                            SmartAssembliesCache.RefreshDimensioningConfigsCache();

                            // deleted only one configuration // not empty
                            var lastSelected = item?.SmartDimensionsConfigurationVm.AvailableItems
                                .FirstOrDefault(x => x.Name == lastSelectedConfigurationName);

                            if (lastSelected != null)
                            {
                                item.SmartDimensionsConfigurationVm.Init(SmartAssembliesCache.GetAllDimensioningConfigsLightV2());
                                item.SmartDimensionsConfigurationVm.CurrentItem = lastSelected.Value;
                            }

                            // Re-applies dimensioning and tagging templates to every row against
                            // Doc after the cache refresh.
                            currentConfig.AssemblyViewsConfig.SetAllDimensioningAndTaggingTemplates(Doc);

                            RefreshAssemblyViews();
                        }
                    }
                }
                catch
                {

                }
            }
        }

        /// <summary>
        /// Invokes the tagging callback, then re-applies dimensioning and tagging templates to all
        /// rows against Doc and republishes the rows.
        /// </summary>
        private void ShowTagging()
        {
            if (_showSTagsAction != null)
            {
                _showSTagsAction.Invoke();
                var currentConfig = GetCurentConfig() as DefaultWorkShopmanager;
                currentConfig.AssemblyViewsConfig.SetAllDimensioningAndTaggingTemplates(Doc);
                RefreshAssemblyViews();
            }
        }

        /// <summary>
        /// CopyDimensioningConfigs: creates a copy of the configurations via per-element GetCopy().
        /// </summary>
        private List<SmartAssembliesSettingsVM> CopyDimensioningConfigs()
        {
            var smartAssembliesSettingsVMsCopy = new List<SmartAssembliesSettingsVM>();

            foreach (SmartAssembliesSettingsVM smartAssembliesSettingsVM in _configurationInstance.DimensionConfigurations)
            {
                smartAssembliesSettingsVMsCopy.Add(smartAssembliesSettingsVM.GetCopy());
            }

            return smartAssembliesSettingsVMsCopy;
        }

        public void CanDeleteExcecute2(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Returns false on any exception, such as a null configuration, so commands that use it
        /// stay disabled instead of failing.
        /// </summary>
        public bool IsAnySelected()
        {
            try
            {
                var currentConfig = GetCurentConfig() as DefaultWorkShopmanager;
                var anySelected = currentConfig.AssemblyViewsConfig.AssemblyViewConfigItems.Any(x => x.IsSelected);
                if (anySelected)
                    return true;
            }
            catch { }
            return false;
        }

        public bool IsAnySelectedNotSheet()
        {
            try
            {
                var currentConfig = GetCurentConfig() as DefaultWorkShopmanager;
                var anySelected = currentConfig.AssemblyViewsConfig.AssemblyViewConfigItems.Any(x => x.IsSelected && x.AssemblieViewType != RevitAssemblyViewType.SHEET);
                if (anySelected)
                    return true;
            }
            catch { }
            return false;
        }

        public void OnPropertyChanged(string name)
        {
            // Copying the handler to a local first means the null check and the call use the same
            // value, even if a handler unsubscribes in between.
            var ph = PropertyChanged;
            if (ph != null)
            {
                ph(this, new PropertyChangedEventArgs(name));
            }
        }

        /// <summary>
        /// Republishes the current configuration and rebuilds ASSEMBLY_VIEWS as a new
        /// ObservableCollection copied from the rows list, raising a change for each step. Setting
        /// null first gives bound controls a distinct empty state before the new snapshot arrives.
        /// Because the snapshot is a copy, later edits to the rows list are not seen until this
        /// runs again. Returns null when anything throws, for example a null configuration.
        /// </summary>
        public DefaultWorkShopmanager RefreshAssemblyViews()
        {
            try
            {
                var currentConfig = GetCurentConfig() as DefaultWorkShopmanager;
                CurrentConfig = currentConfig;
                OnPropertyChanged("CurrentConfig");

                ASSEMBLY_VIEWS = null;
                OnPropertyChanged("ASSEMBLY_VIEWS");

                ASSEMBLY_VIEWS = new ObservableCollection<AssemblyViewConfigItem>(currentConfig.AssemblyViewsConfig.AssemblyViewConfigItems);
                OnPropertyChanged("ASSEMBLY_VIEWS");

                return currentConfig;
            }
            catch { }

            return null;
        }

        /// <summary>
        /// Removes every selected row unless all selected rows are sheets and the configuration
        /// holds exactly one sheet.
        /// </summary>
        public void RemoveItem()
        {
            try
            {
                // Don't allow removing the only sheet row when only sheet rows are selected.
                bool allowDelete = true;
                try
                {
                    var currentConfig = GetCurentConfig() as DefaultWorkShopmanager;
                    var selectedItems = currentConfig.AssemblyViewsConfig.AssemblyViewConfigItems
                        .FindAll(x => x.IsSelected);

                    // Example: with one sheet and three views, selecting only the sheet blocks the
                    // delete, while selecting the sheet and a view passes this check and removes
                    // both. All is true on an empty selection, so that case also counts as all
                    // sheets.
                    bool allSelectedAreSheets = selectedItems.All(x => x.AssemblieViewType == RevitAssemblyViewType.SHEET);
                    if (allSelectedAreSheets)
                    {
                        int sheetCount = currentConfig.AssemblyViewsConfig.AssemblyViewConfigItems
                            .FindAll(x => x.AssemblieViewType == RevitAssemblyViewType.SHEET).Count;
                        if (sheetCount == 1)
                        {
                            allowDelete = false;
                        }
                    }
                }
                catch
                {

                }

                // If the guard itself throws, allowDelete stays true and the removal goes ahead.
                if (allowDelete)
                {
                    var currentConfig = GetCurentConfig() as DefaultWorkShopmanager;
                    currentConfig.AssemblyViewsConfig.AssemblyViewConfigItems.RemoveAll(x => x.IsSelected);
                    RefreshAssemblyViews();
                }
            }
            catch { }
        }

        /// <summary>
        /// Duplicates the first selected row directly after it and names the copy with a trailing
        /// 1, so a row named Plan gives Plan1. It then copies the row's templates. This method has
        /// no catch of its own, so an exception from CopyFromSelected reaches the caller.
        /// </summary>
        private void DuplicateItem()
        {
            var currentConfig = GetCurentConfig() as DefaultWorkShopmanager;
            var selectedItem = currentConfig?.AssemblyViewsConfig.AssemblyViewConfigItems.Find(x => x.IsSelected);
            AssemblyViewConfigItem newItem = null;
            if (selectedItem != null)
            {
                int index = currentConfig.AssemblyViewsConfig.AssemblyViewConfigItems.IndexOf(selectedItem);

                // Sheet rows are rebuilt as sheet items with the same view type, create flags and
                // Doc, and go through AddNewItemSheet, which already calls OnNewItemAdded. The
                // repeated call below still leaves one PropertyChanged subscription, because that
                // method detaches the handler before attaching it.
                if (selectedItem is AssemblyViewSheetConfigItem)
                {
                    var newSheetItem = new AssemblyViewSheetConfigItem(null,
                    selectedItem.AssemblieViewType, selectedItem.CreateView, selectedItem.ViewName + "1", Doc, null, selectedItem.CreateFreeView);

                    // if is last item then also set to minus one -- add at the end
                    if ((index + 1) == currentConfig.AssemblyViewsConfig.AssemblyViewConfigItems.Count)
                    {
                        index = -1;
                    }
                    else
                    {
                        index++;
                    }

                    AddNewItemSheet(currentConfig, newSheetItem, index);
                    CopyFromSelected(selectedItem, newSheetItem);
                    newItem = newSheetItem;
                }
                else
                {

                    // Non-sheet copies also take the crop settings list and the selected crop
                    // view; the sheet branch sets neither.
                    newItem = new AssemblyViewConfigItem(
                    selectedItem.AssemblieViewType, selectedItem.CreateView, selectedItem.ViewName + "1", selectedItem.CreateFreeView);
                    newItem.CropSettingsViews = CropSettingsViews;
                    newItem.SelectedCropSettingsView = selectedItem.SelectedCropSettingsView;

                    // if is last item then also set to minus one -- add at the end
                    if ((index + 1) == currentConfig.AssemblyViewsConfig.AssemblyViewConfigItems.Count)
                    {
                        index = -1;
                    }
                    else
                    {
                        index++;
                    }

                    AddNewItem(currentConfig, newItem, index);
                    CopyFromSelected(selectedItem, newItem);
                }
            }
            if (newItem != null)
            {
                OnNewItemAdded(currentConfig, newItem);
            }
            RefreshAssemblyViews();
        }

        /// <summary>
        /// Deep-copies each template object from item into newItem, then re-assigns the document,
        /// template lists and ids from the source. The copy thus shares documents and lists with
        /// the source but owns its own template objects. Only the view type template and sheet
        /// title block steps are guarded; a failure in any other step propagates.
        /// </summary>
        private void CopyFromSelected(AssemblyViewConfigItem item, AssemblyViewConfigItem newItem)
        {
            newItem.ViewTemplate = DuplicateObject(item.ViewTemplate);
            newItem.ViewTemplate._doc = item.ViewTemplate._doc;
            newItem.ViewTemplate.AllViewTemplates = item.ViewTemplate.AllViewTemplates;
            newItem.ViewTemplate.ViewTemplateId = item.ViewTemplate.ViewTemplateId;

            try
            {
                newItem.ViewTypeTemplate = DuplicateObject(item.ViewTypeTemplate);
                newItem.ViewTypeTemplate.InitDocument(item.ViewTypeTemplate.GetDocument());
                newItem.ViewTypeTemplate.AllTemplates = item.ViewTypeTemplate.AllTemplates;
                newItem.ViewTypeTemplate.RevitElementId = item.ViewTypeTemplate.RevitElementId;
            }
            catch
            {
            }

            newItem.TaggingTemplate = DuplicateObject(item.TaggingTemplate);
            newItem.TaggingTemplate.SetTaggingConfigurations(item.TaggingTemplate.AllTemplates);

            newItem.TagTemplate = DuplicateObject(item.TagTemplate);
            // Each of the three tag templates takes its document from item.ViewTemplate, not from
            // its own source tag template.
            newItem.TagTemplate._doc = item.ViewTemplate._doc;
            newItem.TagTemplate.AllTemplates = item.TagTemplate.AllTemplates;
            newItem.TagTemplate.TagTemplateId = item.TagTemplate.TagTemplateId;

            newItem.TagTemplateSecond = DuplicateObject(item.TagTemplateSecond);
            newItem.TagTemplateSecond._doc = item.ViewTemplate._doc;
            newItem.TagTemplateSecond.AllTemplates = item.TagTemplateSecond.AllTemplates;
            newItem.TagTemplateSecond.TagTemplateId = item.TagTemplateSecond.TagTemplateId;

            newItem.TagTemplateThird = DuplicateObject(item.TagTemplateThird);
            newItem.TagTemplateThird._doc = item.ViewTemplate._doc;
            newItem.TagTemplateThird.AllTemplates = item.TagTemplateThird.AllTemplates;
            newItem.TagTemplateThird.TagTemplateId = item.TagTemplateThird.TagTemplateId;

            newItem.DimensioningTemplate = DuplicateObject(item.DimensioningTemplate);
            newItem.DimensioningTemplate.AllTemplates = item.DimensioningTemplate.AllTemplates;
            newItem.DimensioningTemplate.DimensioningGUID = item.DimensioningTemplate.DimensioningGUID;

            newItem.SmartDimensionsConfiguration = DuplicateObject(item.SmartDimensionsConfiguration);
            // A fresh combobox view model is built over the copied configuration and filled with
            // the source's available items, so the two rows never share one view model.
            newItem.SmartDimensionsConfigurationVm = new SmartDimensionsConfigurationComboboxVm(newItem.SmartDimensionsConfiguration);
            newItem.SmartDimensionsConfigurationVm.Init(item.SmartDimensionsConfigurationVm.AvailableItems);

            try
            {
                // The title block id, name and unique id are copied only when both rows are sheet
                // items.
                if (newItem is AssemblyViewSheetConfigItem && item is AssemblyViewSheetConfigItem)
                {
                    var itemSheet = item as AssemblyViewSheetConfigItem;
                    (newItem as AssemblyViewSheetConfigItem).TitleBlockID = itemSheet.TitleBlockID;
                    (newItem as AssemblyViewSheetConfigItem).TitleBlockName = itemSheet.TitleBlockName;
                    (newItem as AssemblyViewSheetConfigItem).TitleBlockUID = itemSheet.TitleBlockUID;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Deep copy by an XML round trip through Serializer, using T as the target type.
        /// CopyFromSelected re-assigns document and list references after each call rather than
        /// relying on the round trip to carry them.
        /// </summary>
        public T DuplicateObject<T>(T obj)
        {
            return (T)Serializer.DeserializeXml(Serializer.SerializeXml(obj), typeof(T), true);
        }

        /// <summary>
        /// Swaps the first selected row with the one after it. The post-increment makes newIndex
        /// the original position and index the next one, so a row selected at 2 swaps with row 3.
        /// When the selected row is last, reading at index throws before any write, and the catch
        /// leaves the list unchanged.
        /// </summary>
        private void MoveItemDown()
        {
            try
            {
                var currentConfig = GetCurentConfig() as DefaultWorkShopmanager;
                var selItem = currentConfig.AssemblyViewsConfig.AssemblyViewConfigItems.Find(x => x.IsSelected);

                if (selItem != null)
                {
                    int index = currentConfig.AssemblyViewsConfig.AssemblyViewConfigItems.IndexOf(selItem);

                    int newIndex = index++;

                    // swap
                    var item = currentConfig.AssemblyViewsConfig.AssemblyViewConfigItems[newIndex];

                    currentConfig.AssemblyViewsConfig.AssemblyViewConfigItems[newIndex] = currentConfig.AssemblyViewsConfig.AssemblyViewConfigItems[index];
                    currentConfig.AssemblyViewsConfig.AssemblyViewConfigItems[index] = item;

                    RefreshAssemblyViews();
                }
            }
            catch { }
        }

        /// <summary>
        /// Mirror of MoveItemDown: newIndex is the original position and index the previous one, so
        /// a row selected at 2 swaps with row 1. With the first row selected, index is -1, the read
        /// throws before any write, and nothing moves.
        /// </summary>
        private void MoveItemUp()
        {
            try
            {
                var currentConfig = GetCurentConfig() as DefaultWorkShopmanager;
                var selItem = currentConfig.AssemblyViewsConfig.AssemblyViewConfigItems.Find(x => x.IsSelected);

                if (selItem != null)
                {
                    int index = currentConfig.AssemblyViewsConfig.AssemblyViewConfigItems.IndexOf(selItem);

                    int newIndex = index--;

                    // swap
                    var item = currentConfig.AssemblyViewsConfig.AssemblyViewConfigItems[newIndex];

                    currentConfig.AssemblyViewsConfig.AssemblyViewConfigItems[newIndex] = currentConfig.AssemblyViewsConfig.AssemblyViewConfigItems[index];
                    currentConfig.AssemblyViewsConfig.AssemblyViewConfigItems[index] = item;

                    RefreshAssemblyViews();
                }
            }
            catch { }
        }

        /// <summary>
        /// The row is initialised before it is inserted. If InitNewItemBeforeAdd throws, the catch
        /// skips the insert, so a half-initialised row never enters the list. An index of -1
        /// appends; any other value is an insert position.
        /// </summary>
        private void AddNewItem(DefaultWorkShopmanager c, AssemblyViewConfigItem newItem, int index = -1)
        {
            try
            {
                InitNewItemBeforeAdd(c, newItem);

                if (index != -1)
                {
                    c.AssemblyViewsConfig.AssemblyViewConfigItems.Insert(index, newItem);
                }
                else
                {
                    c.AssemblyViewsConfig.AssemblyViewConfigItems.Add(newItem);
                }
            }
            catch { }
        }

        /// <summary>
        /// Works like AddNewItem for sheet rows, but also runs OnNewItemAdded itself once the row
        /// is in the list.
        /// </summary>
        private void AddNewItemSheet(DefaultWorkShopmanager c, AssemblyViewSheetConfigItem newItem, int index = -1)
        {
            try
            {
                InitNewItemBeforeAdd(c, newItem);

                if (index != -1)
                {
                    c.AssemblyViewsConfig.AssemblyViewConfigItems.Insert(index, newItem);
                }
                else
                {
                    c.AssemblyViewsConfig.AssemblyViewConfigItems.Add(newItem);
                }

                OnNewItemAdded(c, newItem);
            }
            catch { }
        }

        /// <summary>
        /// Attaches the configuration's item change handler, removing it first so repeated calls
        /// for one row leave a single subscription. Outside SmartAssemblies mode it loads tagging
        /// configurations from TaggingRepository. For any row that is not a material view, it runs
        /// the configuration's uniqueness check against Doc. Errors are discarded.
        /// </summary>
        private void OnNewItemAdded(DefaultWorkShopmanager c, AssemblyViewConfigItem newItem)
        {
            try
            {
                newItem.PropertyChanged -= c.OnItemPropertyChanged;
                newItem.PropertyChanged += c.OnItemPropertyChanged;

                if (GLOBAL_SETTINGS.IsSmartAssemblies == false)
                {
                    var taggingConfigurations = TaggingRepository.GetAllTaggingConfigs();
                    newItem.SetTaggingConfigurations(taggingConfigurations);
                }

                if (newItem.AssemblieViewType != RevitAssemblyViewType.MATERIAL && Doc != null)
                {
                    c.AssemblyViewsConfig.IsAllItemsUniquelyComparable(Doc, c.ConfigurationName);
                }
            }
            catch { }
        }

        /// <summary>
        /// Fills a new row from the first row already in the list: its document, the view template
        /// list filtered by the new row's view type, the view type templates, and the tag,
        /// dimensioning and smart dimension lists. The list must not be empty, and its first row
        /// must have these templates set; otherwise First() or a member access throws, and the
        /// callers catch this without adding the row. Template objects missing on the new row are
        /// created before their lists are set.
        /// </summary>
        private static void InitNewItemBeforeAdd(DefaultWorkShopmanager c, AssemblyViewConfigItem newItem)
        {
            newItem.SetDoc(c.AssemblyViewsConfig.AssemblyViewConfigItems.First()._doc);

            newItem.ViewTemplate.SetAllViewTemplates(c.AssemblyViewsConfig.AssemblyViewConfigItems.First()._doc,
                c.AssemblyViewsConfig.AssemblyViewConfigItems.First().ViewTemplate.AllViewTemplates,
                newItem.AssemblieViewType);

            try
            {
                newItem.ViewTypeTemplate.SetTemplates(c.AssemblyViewsConfig.AssemblyViewConfigItems.First().ViewTypeTemplate.AllTemplates, c.AssemblyViewsConfig.AssemblyViewConfigItems.First()._doc);
            }
            catch
            {

            }

            if (newItem.TaggingTemplate == null)
            {
                newItem.TaggingTemplate = new TaggingConfigItem();
            }
            // Tagging lists come from the first row that has a tagging template, which is not
            // necessarily row 0; if no row has one, First throws.
            newItem.TaggingTemplate.SetTaggingConfigurations(
                c.AssemblyViewsConfig.AssemblyViewConfigItems.First(x => x.TaggingTemplate != null).TaggingTemplate.AllTemplates);
            newItem.TaggingTemplate.SetAndCheckIfTagFamilyIdMismatchOnDocument();

            if (newItem.TagTemplate == null)
            {
                newItem.TagTemplate = new TagTemplateConfigItem();
            }
            newItem.TagTemplate.SetAllTemplates(
                c.AssemblyViewsConfig.AssemblyViewConfigItems.First().TagTemplate.AllTemplates, c.AssemblyViewsConfig.AssemblyViewConfigItems.First()._doc);

            if (newItem.TagTemplateSecond == null)
            {
                newItem.TagTemplateSecond = new TagTemplateConfigItem();
            }
            newItem.TagTemplateSecond.SetAllTemplates(
                    c.AssemblyViewsConfig.AssemblyViewConfigItems.First().TagTemplateSecond.AllTemplates, c.AssemblyViewsConfig.AssemblyViewConfigItems.First()._doc);

            if (newItem.TagTemplateThird == null)
            {
                newItem.TagTemplateThird = new TagTemplateConfigItem();
            }
            newItem.TagTemplateThird.SetAllTemplates(
                    c.AssemblyViewsConfig.AssemblyViewConfigItems.First().TagTemplateThird.AllTemplates, c.AssemblyViewsConfig.AssemblyViewConfigItems.First()._doc);

            if (newItem.DimensioningTemplate == null)
            {
                newItem.DimensioningTemplate = new DimensioningConfigItem();
            }
            newItem.DimensioningTemplate.SetAllTemplates(
                        c.AssemblyViewsConfig.AssemblyViewConfigItems.First().DimensioningTemplate.AllTemplates);

            // The smart dimensions view model is not created here, so the new row must already
            // carry one; it receives the first row's available items.
            newItem.SmartDimensionsConfigurationVm.Init(
                c.AssemblyViewsConfig.AssemblyViewConfigItems.First().SmartDimensionsConfigurationVm.AvailableItems);
        }
    }

}
