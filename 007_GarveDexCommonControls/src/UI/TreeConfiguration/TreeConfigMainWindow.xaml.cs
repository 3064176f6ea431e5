/*
 * Code-behind for a window that lists tree nodes in a list box and shows the selected node's tabs
 * in a tab control. A static dictionary keeps one live window per GUID. BindCurrentConfig installs
 * a TreeWindowVM and selects the first visible node. Each later selection copies that node's data,
 * visibility settings and tabs into the window, and the tabs are filtered to visible ones unless
 * _ignoreInvisible is set. Many controls are forwarded from ConfigurationManagerUi. Closing
 * removes the registration, and both Cancel and OK set DialogResult only when the window is modal.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using GarveDex.CommonControls.UI.TreeConfiguration.Classes;
using GarveDex.CommonControls.UI.TreeConfiguration.Classes.Interfaces;
using GarveDex.ElementExtentions;
using GarveDex.GlobalConstants.ApplicationConstants;
using GarveDex.HelpWindow.ToolTipModlessWindow;
using GarveDex.Utilities.WebUtils;
using GarveDex.Wpf.Common.Color;
using GarveDex.Wpf.Common.Converters;
using GarveDex.Wpf.Common.Other;
using GarveDex.Wpf.Common.VisualBase.WindowsDecoration;
using GarveDex.Wpf.Common.VisualBase.WindowsDecoration.AcWindow;
using GarveDex.Wpf.Controls.Windows;
using GarveDex.Wpf.Extensions.ObservableCollections;
using GarveDex.Wpf.Preload;
using GarveDex.Wpf.Styles;
using GarveDex.Wpf.Styles.CustomTemplates.Menus;
using GarveDex.Wpf.Styles.CustomTemplates.TabControls;
using GarveDex.Wpf.Styles.PWGridControls;
using Ac.Mui;
using Localization = Ac.Mui.Localization;
using Ac.Products;
using Button = System.Windows.Controls.Button;
using ComboBox = System.Windows.Controls.ComboBox;
using Grid = System.Windows.Controls.Grid;
using Label = System.Windows.Controls.Label;
using ListBox = System.Windows.Controls.ListBox;
using MessageBox = System.Windows.MessageBox;
using TextBox = System.Windows.Controls.TextBox;

namespace GarveDex.CommonControls.UI.TreeConfiguration
{
    /// <summary>
    /// Interaction logic for TreeConfigMainWindow.xaml
    /// </summary>
    public partial class TreeConfigMainWindow : INotifyPropertyChanged
    {
        /// <summary>
        /// The key is the caller's GUID. InitalizeForm adds entries and form_Closed removes them.
        /// The dictionary is static, so all windows in the process share it.
        /// </summary>
        public static Dictionary<string, TreeConfigMainWindow> SingletonInstance = new Dictionary<string, TreeConfigMainWindow>();

        /// <summary>
        /// Forwards to the control of the same name inside ConfigurationManagerUi, so reads and
        /// writes act on that control.
        /// </summary>
        public Label labelConfiguration
        {
            get { return ConfigurationManagerUi.labelConfiguration; }
            set { ConfigurationManagerUi.labelConfiguration = value; }
        }

        public ComboBox cbConfigsA
        {
            get { return ConfigurationManagerUi.cbConfigsA; }
            set { ConfigurationManagerUi.cbConfigsA = value; }
        }


        /// <summary>
        /// These read-only properties expose ConfigurationManagerUi's menu and buttons without the
        /// window owning them.
        /// </summary>
        public MoreOptionsMenuMain MoreOptionsMenu=> ConfigurationManagerUi.MoreOptionsMenu;
        
        public Button TreeConfigCreateNewMenuItem=> ConfigurationManagerUi.TreeConfigCreateNewMenuItem;
        public Button TreeConfigConfigurationsMenuItem => ConfigurationManagerUi.TreeConfigConfigurationsMenuItem;
        public Button TreeConfigFamilyBrowserMenuItem => ConfigurationManagerUi.TreeConfigFamilyBrowserMenuItem;
        public Button TreeConfigSaveAsMenuItem => ConfigurationManagerUi.TreeConfigSaveAsMenuItem;
        public Button TreeConfigDeleteMenuItem => ConfigurationManagerUi.TreeConfigDeleteMenuItem;
        public Button TreeConfigRenameMenuItem => ConfigurationManagerUi.TreeConfigRenameMenuItem;

        public Button btSaveA => ConfigurationManagerUi.btSaveA;
        public Button btCommonSettings => ConfigurationManagerUi.btCommonSettings;

        /// <summary>
        /// Ignore visibility of node
        /// </summary>
        public bool _ignoreInvisible;

        /// <summary>
        /// HelpExecuted opens this address when the Help command runs, so changing the field
        /// changes the help target.
        /// </summary>
        public string HelpUrl = "http://www.vendor-help.example/tools/";
        public string GUID { get; set; }
        private DocumentContainer _docHolder;
        public object NodeData { get; set; }
        public object VisibilitySettings { get; set; }
        public DocumentContainer DocHolder
        {
            get { return _docHolder; }
            set { _docHolder = value; }
        }

        private TreeWindowVM _nodes;
        /// <summary>
        /// The setter raises PropertyChanged so bindings to Nodes refresh.
        /// </summary>
        public TreeWindowVM Nodes
        {
            get { return _nodes; }
            set
            {
                _nodes = value;
                OnPropertyChanged("Nodes");
            }
        }



        /// <summary>
        /// Initialise the new instance
        /// </summary>
        public TreeConfigMainWindow()
        {
            Preloader.Load();
        }

        public bool Saved { get; set; }

        /// <summary>
        /// With no live window for the guid, this instance initialises and registers itself.
        /// Otherwise the existing window is restored and activated, and this instance stays
        /// unregistered and without InitializeComponent.
        /// </summary>
        public TreeConfigMainWindow(string guid)
            : this()
        {
            if (!SingletonInstance.ContainsKey(guid) || SingletonInstance[guid] == null)
            {
                InitalizeForm(guid);
            }
            else
            {
                ActivateExistingWindow(guid);
            }
        }

        /// <summary>
        /// This constructor always initialises, even if a window is already registered for the
        /// guid, so it overwrites that dictionary entry.
        /// </summary>
        public TreeConfigMainWindow(string guid, bool ignoreInvisible) : this()
        {
            InitalizeForm(guid);
            _ignoreInvisible = ignoreInvisible;
        }


        /// <summary>
        /// Replaces Apply button with OK and open Cancel button. No Apply available.
        /// </summary>
        public void UseOkWithCancel()
        {
            buttonSave.Content = Localization.GetString("buttonOK");
            // Removing the handler before adding it keeps repeated calls from attaching it twice.
            // The OK button then closes through buttonCancel_Click, reporting Saved.
            buttonSave.Click -= buttonCancel_Click;
            buttonSave.Click += buttonCancel_Click;
            buttonCancel.Content = Localization.GetString("buttonCancel");
        }

        /// <summary>
        /// GUID must be set before the Closed handler is attached, because form_Closed uses it to
        /// find the entry.
        /// </summary>
        private void InitalizeForm(string guid)
        {
            GUID = guid;
            AddHelpCommand();
            SingletonInstance[guid] = this;
            SingletonInstance[guid].Closed += form_Closed;

            InitializeComponent();
            gridForCustomControls.Visibility = Visibility.Visible;

            Preloader.Load();

            // These instances are discarded at once; only their constructors run.
            new GarveDex.Wpf.Controls.Preload();
            new GarveDex.Wpf.Common.Preload();
        }


        /// <summary>
        /// Gives focus to existing window
        /// </summary>
        /// <param name="guid"></param>
        public static void ActivateExistingWindow(string guid)
        {
            // The dictionary indexer throws KeyNotFoundException if the guid is not registered.
            SingletonInstance[guid].WindowState = WindowState.Normal;
            SingletonInstance[guid].Activate();
        }


        /// <summary>
        /// Add help command when needed
        /// </summary>
        private void AddHelpCommand()
        {
            CommandBinding cb = new CommandBinding(ApplicationCommands.Help);
            cb.CanExecute += CanHelpExecute;
            cb.Executed += HelpExecuted;
            CommandBindings.Add(cb);
        }

        private void form_Closed(object sender, EventArgs e)
        {
            // The identity check stops an older window from removing a newer window registered
            // under the same GUID, such as one built with the ignoreInvisible constructor.
            if (SingletonInstance != null && SingletonInstance.ContainsKey(GUID) && SingletonInstance[GUID] == this)
            {
                SingletonInstance.Remove(GUID);
            }
        }


        public event PropertyChangedEventHandler PropertyChanged;
        public void OnPropertyChanged(string name)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }

        public void BindCurrentConfig(TreeWindowVM nodes)
        {
            try
            {
                Nodes = nodes; OnPropertyChanged("Nodes");

                // Clearing the DataContext first makes bindings re-evaluate even when the same
                // collection is assigned again.
                DataContext = null;
                DataContext = Nodes.TreeNodes;

                int defaultSelectedIndex = 0;
                try
                {
                    // FindIndex returns -1 when no node is visible, and the check below clamps
                    // that to 0. For example, nodes [hidden, visible] give 1, and [hidden, hidden]
                    // give 0.
                    defaultSelectedIndex = Nodes.TreeNodes.ToList().FindIndex(x => x.IsVisible);
                    if (defaultSelectedIndex < 0)
                        defaultSelectedIndex = 0;
                }
                catch { }

                // An empty TreeNodes throws on the indexer here. The catch leaves NodeData and
                // VisibilitySettings unchanged.
                try
                {
                    NodeData = Nodes.TreeNodes[defaultSelectedIndex].Data;
                    VisibilitySettings = Nodes.TreeNodes[defaultSelectedIndex].VisibilitySettings;
                }
                catch { }

                // When this changes the selection, ListBox_SelectionChanged loads the chosen
                // node's tabs.
                listBox.SelectedIndex = defaultSelectedIndex;
            }
            catch { }

        }

        private void ListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // SelectionChanged bubbles up from nested selectors such as the tab control. Only
                // events whose source is a ListBox are handled here.
                if (e.Source is ListBox)
                {
                    TreeViewNodeProvider provider = listBox.SelectedItem as TreeViewNodeProvider;
                    if (provider != null)
                    {
                        NodeData = provider.Data;
                        VisibilitySettings = provider.VisibilitySettings;

                        ObservableCollectionEx<ITreeViewTabProvider> obs = provider.TabsProvider;
                        if (_ignoreInvisible)
                        {
                            tc.ItemsSource = obs;
                        }
                        else
                        {
                            // The filtered list is a copy, so later changes to TabsProvider show
                            // only after Refresh or a new selection. With _ignoreInvisible set,
                            // the live collection is bound directly instead.
                            tc.ItemsSource = new ObservableCollection<ITreeViewTabProvider>(provider.TabsProvider.Where(x => x.IsVisible));
                        }

                    }
                    // This resets to the first tab even when the selected item is not a
                    // TreeViewNodeProvider.
                    tc.SelectedIndex = 0;
                }
            }
            catch { }
        }

        /// <summary>
        /// Reapplies the selected node's tabs the same way as ListBox_SelectionChanged. It has no
        /// try/catch, so errors reach the caller.
        /// </summary>
        public void Refresh()
        {
            
                TreeViewNodeProvider provider = listBox.SelectedItem as TreeViewNodeProvider;
                if (provider != null)
                {
                    NodeData = provider.Data;
                    VisibilitySettings = provider.VisibilitySettings;

                    ObservableCollectionEx<ITreeViewTabProvider> obs = provider.TabsProvider;
                    if (_ignoreInvisible)
                    {
                        tc.ItemsSource = obs;
                    }
                    else
                    {
                        tc.ItemsSource = new ObservableCollection<ITreeViewTabProvider>(provider.TabsProvider.Where(x => x.IsVisible));
                    }

                }
                tc.SelectedIndex = 0;
        }

        public void SetActiveTabWithFirstVisibleNode()
        {
            // The index is not clamped here, so with no visible node it is -1 and the selection is
            // cleared.
            listBox.SelectedIndex = Nodes.TreeNodes.ToList().FindIndex(x => x.IsVisible);
        }

        /// <summary>
        /// Get the current active binding value
        /// </summary>
        /// <returns></returns>
        public Object GetCurrentTabDataContext()
        {
            try
            {
                return tc.SelectedValue;
            }
            catch { }
            return null;
        }

        private void tc_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // A TextBox binding normally commits on LostFocus. Raising LostFocus before the
                // tab switch keeps the typed value from being lost with the old tab content.
                if (Keyboard.FocusedElement is TextBox)
                {
                    (Keyboard.FocusedElement as UIElement).RaiseEvent(new RoutedEventArgs(System.Windows.UIElement.LostFocusEvent));
                }
            }
            catch
            { }
        }

        private void buttonCancel_Click(object sender, RoutedEventArgs e)
        {
            // Cancel reports Saved, so an earlier save still counts as success.
            SetDialogResult(Saved);
            this.Close();
        }

        private void CanHelpExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }

        private void HelpExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            HttpLinkLauncher.OpenLink(HelpUrl);
        }

        /// <summary>
        /// Set OK dialogresult if need and close.
        /// </summary>
        public void SetOkDialogResultAndClose()
        {
            SetDialogResult(true);
            this.Close();
        }

        /// <summary>
        /// Set dialogresult
        /// </summary>
        public void SetDialogResult(bool dialogResult)
        {
            try
            {
                // Setting DialogResult throws on a window not opened with ShowDialog, so it is
                // only set when the window is modal.
                if (WindowUtils.IsModal(this))
                {
                    DialogResult = dialogResult;
                }
            }
            catch
            { }
        }
    }
}
