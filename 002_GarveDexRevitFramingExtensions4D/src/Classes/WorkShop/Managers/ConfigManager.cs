/*
 * Connects a MainWindow's configuration combo box, Save button and Save As, Rename and Delete menu
 * items to an AssemblyViewConfigRepository of workshop drawing configurations. These are stored as
 * XML files under a workshop path, or, for a configuration instance, written onto a Revit element.
 * Each constructor first calls InitializeConfigManager to hook the handlers, then fills cbConfigsA
 * and picks a selection. After each file change, Reload rebuilds the list and reselects the entry
 * named by _defaultConfigName, and RefreshControls then fills empty crop settings and enables or
 * disables Delete. Cleanup unhooks the handlers and nulls the references, so it belongs last.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Serialization;
using Ac.Mui;
using Localization = Ac.Mui.Localization;
using GarveDex.CommonControls.UI.GetValueViews;
using GarveDex.Repository.Common;
using GarveDex.Revit.Extentions.Utilities;
using GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.ExtendedData;
using GarveDex.Revit.FramingExtensions4D.Classes.XmlConfigurations;
using GarveDex.Revit.FramingExtensions4D.Forms;
using GarveDex.Utilities;
using Autodesk.Revit.DB;
using MessageBoxEx = GarveDex.CommonControls.UI.MessageBoxEx.MessageBoxZaltezaUtils;
using System.IO;
using AppDomainUtils = GarveDex.Utilities.AppDomainUtils;

namespace GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.Managers
{
    /// <summary>
    /// Holds the UI wiring and file operations for one window session; most handlers dereference
    /// _form, so they need a form-based constructor.
    /// </summary>
    public class ConfigManager
    {
        /// <summary>
        /// Set to true before every save, save-as, rename or delete attempt, even when the later
        /// Persist fails; nothing here resets it.
        /// </summary>
        public bool IsAnySavedChangesInSession;

        #region Properties

        /// <summary>
        /// Stays null with the Document-only constructor; Reload and PersistDefault then fail
        /// inside their catch-all blocks.
        /// </summary>
        private AssemblyViewConfigRepository _repository;
        /// <summary>
        /// When true, Save and Save As first require IsAllItemsUniquelyComparable; a false result
        /// aborts with no message from this class.
        /// </summary>
        public bool IsSmartAssemblies { get; set; }

        /// <summary>
        /// Null when no form was passed, and again after Cleanup.
        /// </summary>
        protected MainWindow _form;
        private Document _doc;
        /// <summary>
        /// Folder of the configuration XML files; set by the field initializer before any
        /// constructor body, and DeleteFile builds its paths from it.
        /// </summary>
        private string _path = GLOBAL_PARAMETERS.GetWorkshopDrawingConfigurationPath();
        /// <summary>
        /// Name that Reload tries to select; it starts as the repository's default name and is
        /// replaced after a successful save-as or rename.
        /// </summary>
        private string _defaultConfigName = "";
        /// <summary>
        /// This same list object is handed to every configuration item that has no crop views, so
        /// clearing it in Cleanup empties it for those items as well.
        /// </summary>
        public List<CropSettingsView> CropSettingsViews { get; set; } = new();
        /// <summary>
        /// Non-null only through the instance constructor; it makes btSave_Click write to the
        /// element instead of a file.
        /// </summary>
        protected AssemblyViewInstanceConfig _configurationInstance;
        /// <summary>
        /// Returned by GetCurentConfig when there is no form.
        /// </summary>
        public IWorkShopmanager DefaultDefaultWorkShopmanager { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// UI-less use: only the document is stored, with no handlers, repository or crop views.
        /// </summary>
        public ConfigManager(Document doc)
        {
            InitializeConfigManager(null, doc);
        }

        /// <summary>
        /// Loads the document's repository and selects currentConfigurationName when it matches,
        /// otherwise the repository default.
        /// </summary>
        public ConfigManager(MainWindow form, Document doc, string currentConfigurationName)
        {
            InitializeConfigManager(form, doc);

            _repository = AssemblyViewConfigRepository.GetRepository(doc);

            var configs = _repository.GetConfigBaseInfo(doc);
            _defaultConfigName = _repository.DefaultConfigInfo.ConfigurationName;
            // An empty repository with a form still gets one default entry, so the combo box is
            // not blank.
            if (!_repository.Configurations.Any() && form != null)
            {
                var defaultConfig = new DefaultWorkShopmanager(doc);
                configs.Add(defaultConfig);
            }

            var currentConfig = _repository.GetDefaultConfig();
            // First throws when no configuration has that exact name; the empty catch then keeps
            // the repository default.
            if (!string.IsNullOrWhiteSpace(currentConfigurationName))
                try
                {
                    var configAux =
                        _repository.Configurations.First(x => x.Item.ConfigurationName == currentConfigurationName);
                    if (configAux != null)
                    {
                        currentConfig = configAux;
                    }
                }
                catch
                {
                }

            if (form != null)
            {
                form.cbConfigsA.ItemsSource = configs;
                form.cbConfigsA.DisplayMemberPath = "ConfigurationName";

                if (currentConfig != null && currentConfig.Item != null)
                    form.cbConfigsA.SelectedItem = currentConfig.Item;

                // A list with a single entry is always selected, which covers a name that matched
                // nothing.
                if (form.cbConfigsA.Items != null && form.cbConfigsA.Items.Count == 1)
                {
                    form.cbConfigsA.SelectedIndex = 0;
                }

                RefreshControls();
            }
        }

        /// <summary>
        /// Shows only the instance's own configuration, and builds the repository from the workshop
        /// path, the document and that instance.
        /// </summary>
        public ConfigManager(MainWindow form,
            Document doc,
            AssemblyViewInstanceConfig configurationInstance)
        {
            InitializeConfigManager(form, doc);

            _repository = new AssemblyViewConfigRepository(_path, doc, configurationInstance);

            _defaultConfigName = _repository.DefaultConfigInfo.ConfigurationName;


            if (form != null)
            {
                form.cbConfigsA.ItemsSource = new List<DefaultWorkShopmanager>() {configurationInstance.Configuration};
                form.cbConfigsA.DisplayMemberPath = "ConfigurationName";

                if (configurationInstance != null && configurationInstance.Configuration != null)
                    form.cbConfigsA.SelectedItem = configurationInstance.Configuration;

                if (form.cbConfigsA.Items != null && form.cbConfigsA.Items.Count == 1)
                {
                    form.cbConfigsA.SelectedIndex = 0;
                }

                RefreshControls();
            }

            // Assigned after the combo box setup; from here on btSave_Click persists to the
            // element.
            _configurationInstance = configurationInstance;
        }

        /// <summary>
        /// Doc is always stored; without a form it returns early, so no crop views are loaded and
        /// no handlers are attached.
        /// </summary>
        private void InitializeConfigManager(MainWindow form, Document doc)
        {
            Doc = doc;
            if (form == null)
                return;
            _form = form;
            CropSettingsViews = Utils.GetViewsForCropSettings(doc);


            // Each subscription here has a matching unsubscription in Cleanup.
            form.SaveAsMenuItem.Click += btSaveAsA_Click;
            form.DeleteMenuItem.Click += btDelete_Click;
            form.RenameMenuItem.Click += btRename_Click;
            form.btSaveA.Click += btSave_Click;
            form.cbConfigsA.SelectionChanged += ComboBox_SelectionChanged;
        }

        /// <summary>
        /// XmlIgnore keeps the Revit Document out of XmlSerializer output.
        /// </summary>
        [XmlIgnore]
        public Document Doc
        {
            get => _doc;
            set
            {
                _doc = value;
            }
        }


        public void btSaveAsA_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string configName = null;

                // Nothing happens unless the selection is a DefaultWorkShopmanager.
                if (!(_form.cbConfigsA.SelectedItem is DefaultWorkShopmanager currentConfigA)) return;
                bool isValid = true;
                if (IsSmartAssemblies)
                {
                    isValid = currentConfigA.AssemblyViewsConfig.IsAllItemsUniquelyComparable(Doc,
                        currentConfigA.ConfigurationName);
                }

                if (!isValid)
                {
                    return;
                }

                GetValue getValue = new GetValue(false)
                {
                    Title = _form.SaveAsMenuItem.Content.ToString(),
                    labelValue =
                    {
                        Content = Localization.GetString("messageEnterConfigurationName")
                    }
                };

                // Suggests a copy name, e.g. "Beams" becomes "Beams 2"; a placeholder such as "--
                // Select Configuration --" from Reload gets "Framing Configuration" instead.
                if (!(currentConfigA.ConfigurationName ?? "").Contains("Select Configuration"))
                {
                    getValue.tbValue.Text = currentConfigA.ConfigurationName + " 2";
                }
                else
                {
                    getValue.tbValue.Text = "Framing Configuration";
                }

                getValue.Owner = _form;
                getValue.WindowStartupLocation = WindowStartupLocation.CenterOwner;

                if (getValue.ShowDialog() == true)
                {
                    configName = getValue.tbValue.Text;
                    // The name must pass the file-name check and must not equal exactly "Select
                    // Configuration".
                    if (FileNameUtils.IsFileNameValid(configName, true) && configName != "Select Configuration")
                    {
                        // An existing configuration with that name needs overwrite confirmation;
                        // declining ends the operation.
                        if (_repository.GetConfiguration(configName) != null
                            && !MessageBoxEx.PickIfToAllowToOverwriteFile(configName))
                            return;

                        IsAnySavedChangesInSession = true;

                        var oldConfigName = currentConfigA.ConfigurationName;
                        // If Persist under the new name returns false, the previous name is
                        // written back before the failure message.
                        if (!currentConfigA.Persist(configName))
                        {
                            currentConfigA.ConfigurationName = oldConfigName;
                            System.Windows.MessageBox.Show(Localization.GetString("captionFailed"));
                            return;
                        }

                        // The saved copy is reloaded by name, marked not predefined and given a
                        // fresh GUID, then persisted again. This keeps it distinct from the source
                        // configuration.
                        var workShopmanager = WorkShopmanagerBase.Get(configName);
                        if (workShopmanager != null)
                        {
                            workShopmanager.ConfigurationName = configName;
                            workShopmanager.IsPedefinedConfig = false;
                            workShopmanager.GUID = Guid.NewGuid().ToString();
                            workShopmanager.Persist("");
                        }

                        // Makes Reload select the new copy.
                        _defaultConfigName = configName;
                        Reload();
                    }
                }
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Deletes the selected configuration's file without confirmation and reloads; errors are
        /// swallowed.
        /// </summary>
        public void btDelete_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var currentConfigA = _form.cbConfigsA.SelectedItem as DefaultWorkShopmanager;
                if (currentConfigA != null)
                {
                    IsAnySavedChangesInSession = true;

                    DeleteFile(currentConfigA.ConfigurationName);

                    Reload();
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Rename saves under the new name first and removes the old file only after that save
        /// succeeds.
        /// </summary>
        private void btRename_Click(object sender, RoutedEventArgs e)
        {
            var config = _form.cbConfigsA.SelectedItem as DefaultWorkShopmanager;
            if (config != null)
            {
                string newConfigName = null;

                GetValue getValue = new GetValue(false)
                {
                    Title = _form.RenameMenuItem.Content.ToString(),
                    labelValue =
                    {
                        Content = Localization.GetString("messageEnterConfigurationName")
                    }
                };
                getValue.tbValue.Text = config.ConfigurationName + " 2";

                getValue.Owner = _form;
                getValue.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                // Existing configuration names are passed to the dialog as reserved names.
                getValue.ReservedNames = _repository.Configurations.Select(x => x.Item.ConfigurationName).ToList();

                if (getValue.ShowDialog() == true)
                {
                    newConfigName = getValue.tbValue.Text;
                    if (FileNameUtils.IsFileNameValid(newConfigName, true))
                    {
                        IsAnySavedChangesInSession = true;

                        var oldConfigName = config.ConfigurationName;
                        // The name is changed before Persist so the file is written under the new
                        // name; on failure the old name is restored.
                        config.ConfigurationName = newConfigName;
                        if (!config.Persist(""))
                        {
                            config.ConfigurationName = oldConfigName;
                            System.Windows.MessageBox.Show(Localization.GetString("captionFailed"));
                            return;
                        }

                        // A change of case only, such as "Beams" to "beams", keeps the file; on a
                        // case-insensitive file system the old name points to the file just
                        // written.
                        if (!string.Equals(oldConfigName, newConfigName, StringComparison.OrdinalIgnoreCase))
                            DeleteFile(oldConfigName);

                        _defaultConfigName = newConfigName;


                        Reload();
                    }
                }
            }
        }


        /// <summary>
        /// Writes either to the stored element or to the selected configuration's file.
        /// </summary>
        public void btSave_Click(object sender, RoutedEventArgs e)
        {
            if (_configurationInstance == null)
            {
                PersistToFile();
            }
            else
            {
                PersistToElement(_configurationInstance);
            }
        }

        /// <summary>
        /// Writes the instance configuration onto its element through
        /// AssemblyInfo.PersistAsInstance.
        /// </summary>
        private void PersistToElement(AssemblyViewInstanceConfig configurationInstance)
        {
            AssemblyInfo.PersistAsInstance(configurationInstance.Element, configurationInstance);
        }

        /// <summary>
        /// Same validation as Save As, but Persist("") keeps the current name.
        /// </summary>
        private void PersistToFile()
        {
            try
            {
                var currentConfigA = _form.cbConfigsA.SelectedItem as DefaultWorkShopmanager;
                if (currentConfigA != null)
                {
                    bool isValid = true;
                    if (IsSmartAssemblies)
                    {
                        isValid = currentConfigA.AssemblyViewsConfig.IsAllItemsUniquelyComparable(Doc,
                            currentConfigA.ConfigurationName);
                    }

                    if (isValid)
                    {
                        IsAnySavedChangesInSession = true;
                        if (!currentConfigA.Persist(""))
                            System.Windows.MessageBox.Show(Localization.GetString("captionFailed"));
                    }
                }
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message);
            }
        }

        public void cb()
        {
        }

        /// <summary>
        /// Rereads the repository, rebinds the combo box and restores the selection; any failure is
        /// swallowed.
        /// </summary>
        public void Reload()
        {
            try
            {
                _repository.ReLoad(true);
                var configs = _repository.GetConfigBaseInfo(Doc);

                // With no stored configurations, a placeholder entry is shown; Save As recognises
                // its name.
                if (!_repository.Configurations.Any())
                {
                    var defaultConfig = new DefaultWorkShopmanager(Doc);
                    defaultConfig.ConfigurationName = "-- Select Configuration --";
                    configs.Add(defaultConfig);
                }

                _form.cbConfigsA.ItemsSource = configs;
                _form.cbConfigsA.DisplayMemberPath = "ConfigurationName";

                try
                {
                    // When _defaultConfigName is blank, no selection is set here. Otherwise the
                    // match is exact and case-sensitive, with a fallback to the first item.
                    if (!string.IsNullOrWhiteSpace(_defaultConfigName))
                    {
                        var configAux = configs.Find(x => x.ConfigurationName == _defaultConfigName);

                        if (configAux != null)
                        {
                            _form.cbConfigsA.SelectedItem = configAux;
                        }
                        else
                        {
                            if (_form.cbConfigsA.Items.Count > 0)
                            {
                                _form.cbConfigsA.SelectedIndex = 0;
                            }
                        }
                    }
                }
                catch
                {
                }


                RefreshControls();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Prepares the selected configuration for display and sets whether Delete is allowed.
        /// </summary>
        public void RefreshControls()
        {
            try
            {
                var currentConfig = _form.cbConfigsA.SelectedItem as DefaultWorkShopmanager;
                // Items with no crop views receive the shared CropSettingsViews list.
                currentConfig?.AssemblyViewsConfig.AssemblyViewConfigItems.ForEach(x =>
                {
                    if (x.CropSettingsViews.Count == 0)
                    {
                        x.CropSettingsViews = CropSettingsViews;
                    }
                });

                // Predefined configurations cannot be deleted from the menu; any other selection,
                // including none, enables Delete.
                if (currentConfig != null && currentConfig.IsPedefinedConfig)
                {
                    _form.DeleteMenuItem.IsEnabled = false;
                }
                else
                {
                    _form.DeleteMenuItem.IsEnabled = true;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Removes "&lt;_path&gt;\&lt;fileName&gt;.xml", e.g. "Beams" maps to Beams.xml in the
        /// workshop folder. Errors are swallowed, so callers cannot detect a failure.
        /// </summary>
        public void DeleteFile(string fileName)
        {
            try
            {
                AppDomainUtils.ApplicationData.DeleteFileByFullPath(Path.Combine(_path, fileName) + ".xml");
            }
            catch
            {
            }
        }

        #endregion


        /// <summary>
        /// Returns the combo selection if there is a form, otherwise DefaultDefaultWorkShopmanager,
        /// which may be null. A new default configuration is returned when the selection is not a
        /// DefaultWorkShopmanager or an error occurs.
        /// </summary>
        public IWorkShopmanager GetCurentConfig()
        {
            try
            {
                if (_form == null)
                {
                    return DefaultDefaultWorkShopmanager;
                }

                var currentConfigA = _form.cbConfigsA.SelectedItem as DefaultWorkShopmanager;

                if (currentConfigA != null)
                {
                    return currentConfigA;
                }
            }
            catch
            {
            }

            return new DefaultWorkShopmanager(Doc);
        }


        /// <summary>
        /// Refreshes only when the window's preview of the new selection returns true.
        /// </summary>
        private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                if (_form.PreviewAssemblyConfig())
                {
                    RefreshControls();
                }
            }
            catch
            {
            }
        }


        /// <summary>
        /// Stores the current configuration name as the repository default, which the constructors
        /// later read into _defaultConfigName. Failures, such as a null current configuration, are
        /// swallowed.
        /// </summary>
        public void PersistDefault()
        {
            try
            {
                _repository.DefaultConfigInfo.ConfigurationName = GetCurentConfig().ConfigurationName;
                _repository.DefaultConfigInfo.Persist();
            }
            catch
            {
            }
        }


        /// <summary>
        /// Releases the window and document references; every step is guarded, so a partly
        /// torn-down form does not stop the rest.
        /// </summary>
        public void Cleanup()
        {
            try
            {
                if (_form != null)
                {
                    try
                    {
                        _form.SaveAsMenuItem.Click -= btSaveAsA_Click;
                        _form.DeleteMenuItem.Click -= btDelete_Click;
                        _form.RenameMenuItem.Click -= btRename_Click;
                        _form.btSaveA.Click -= btSave_Click;
                        _form.cbConfigsA.SelectionChanged -= ComboBox_SelectionChanged;
                    }
                    catch
                    {
                    }


                    try
                    {
                        if (_form.cbConfigsA != null)
                        {
                            // ItemsSource is cleared first because WPF refuses Items.Clear while
                            // an ItemsSource is bound.
                            _form.cbConfigsA.ItemsSource = null;
                            _form.cbConfigsA.Items.Clear();
                        }
                    }
                    catch
                    {
                    }
                }

                _form = null;

                _repository = null;


                _doc = null;
                _configurationInstance = null;

                // Clearing the list also empties it for the configuration items that were given
                // this same list.
                CropSettingsViews?.Clear();
                CropSettingsViews = null;

                DefaultDefaultWorkShopmanager = null;
            }
            catch
            {
            }
        }
    }
}
