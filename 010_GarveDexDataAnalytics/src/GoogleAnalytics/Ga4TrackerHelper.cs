/*
 * Hooks a WPF window or user control so that clicks on Button and ToggleButton controls, and user
 * selections in ComboBox controls, become analytics events sent through Ga4Helper.
 * AttachGATrakcingToWindow builds one instance per window. On every LayoutUpdated it rescans the
 * visual tree, subscribes to controls not yet tracked, and caches the element list that the tab
 * and list-title lookups read. Each handler builds an event name from parent and control names,
 * and an info string from the window title, selected list item, selected tabs and header; both
 * pass through FormatName and are sent as a success. On close or unload, the instance flushes
 * queued events after 100 ms and drops its references.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace GarveDex.DataAnalytics.GoogleAnalytics
{
    public partial class Ga4TrackerHelper : IDisposable
    {
        /// <summary>
        /// The tracked window or user control; set to null by Dispose.
        /// </summary>
        private                      ContentControl                        _window;
        /// <summary>
        /// Controls already subscribed, so repeated layout scans never attach the same handler
        /// twice.
        /// </summary>
        private                      HashSet<FrameworkElement>             _trackedElements;
        /// <summary>
        /// Snapshot from the latest layout scan. FindElementsInActiveWindow reads only this list,
        /// so tab and list lookups reflect the tree as of the last layout pass.
        /// </summary>
        private                      List<FrameworkElement>                _windowElements;
        private                      bool                                  _addOwner;
        /// <summary>
        /// Static, so it is shared by every tracker instance. Each handler overwrites it, and
        /// SendEvent resets it to "".
        /// </summary>
        public  static               string                                AdditionalInfo { get; set; } = "None";
        public  static               string                                OwnerInfo      { get; set; }      = "";


        public Ga4TrackerHelper() { }

        public Ga4TrackerHelper(ContentControl window, bool addOwner)
        {
            _window           = window;
            _trackedElements  = new HashSet<FrameworkElement>();
            _windowElements   = new List<FrameworkElement>();
            _addOwner         = addOwner;
        }


        /// <summary>
        /// Skips everything when Ga4Helper is not initialized. With a null window, no element
        /// handlers are attached and no close hook is set. The instance stays alive only through
        /// the event handlers it registers.
        /// </summary>
        public static void AttachGATrakcingToWindow(ContentControl window, bool addOwner = false)
        {
            if (Ga4Helper.GetGa() == null) return;

            Ga4TrackerHelper gaHelper = new Ga4TrackerHelper(window, addOwner);
         
            if (window != null)
            {
                gaHelper.AttachElementTracking();
            }
            gaHelper.DisposeGAHelperOnWindowClose();
        }

        private void AttachElementTracking()
        {
            // LayoutUpdated fires often, and each firing walks the whole tree again, so controls
            // that appear later (for example when a new tab is shown) are picked up.
            _window.LayoutUpdated += (sender, e) =>
            {
                _windowElements = FindElements<FrameworkElement>(_window).ToList();

                foreach (var element in _windowElements)
                {
                    try
                    {
                        if (!_trackedElements.Contains(element))
                        {
                            // CheckBox and RadioButton derive from ToggleButton and receive the
                            // toggle handler. Elements of other types are never added to
                            // _trackedElements, so they are tested again on every scan.
                            if (element is Button)
                            {
                                _trackedElements.Add(element);
                                (element as Button).Click += GATrackButtonClick;
                            }
                            else if (element is System.Windows.Controls.Primitives.ToggleButton)
                            {
                                _trackedElements.Add(element);
                                (element as System.Windows.Controls.Primitives.ToggleButton).Click += GATrackToggleButtonChecked;
                            }
                            else if (element is ComboBox)
                            {
                                _trackedElements.Add(element);
                                (element as ComboBox).SelectionChanged += GATrackComboBoxSelection;
                            }
                        }
                    }
                    catch { }
                }
            };
        }

        /// <summary>
        /// The event name is the formatted parent name followed by the button name; the info string
        /// joins window, list, tab, header and tag text without separators.
        /// </summary>
        public void GATrackButtonClick(object sender, RoutedEventArgs e)
        {
            var      button     = sender as Button;
            string   windowName = GetSourceWindowTitle(button);
            string   listTitle  = GetSourceListTitle(button);
            string   tabTitle   = GetSourceTabTitle(button);
            // When _window is a named UserControl, the parent is simply that name.
            string   parent     = FormatParentName(GetSourceParent(sender, 0) ?? "");          
            string   pHeader    = GetSourceParentHeader(button);
            string   btnName    = FormatButtonName(button);
            string   btnTag     = GetButtonTag(button);
            string   eventName  = $"{parent}{btnName}";
                     eventName  = FormatName(eventName);

            AdditionalInfo  = $"{windowName}{listTitle}{tabTitle}{pHeader}{btnTag}";
            if (_addOwner)
            {
                AdditionalInfo += OwnerInfo;
            }

            AdditionalInfo  = FormatName(AdditionalInfo);

            SendEvent(eventName, AdditionalInfo);
        }

        public void GATrackToggleButtonChecked(object sender, RoutedEventArgs e)
        {
            // Skips the toggle button inside a ComboBox template, so opening a drop-down is not
            // also reported as a toggle.
            if (!((sender as FrameworkElement).TemplatedParent is ComboBox))
            {
                var     toggleButton   = sender as System.Windows.Controls.Primitives.ToggleButton;
                string  windowName     = GetSourceWindowTitle(toggleButton);
                string  listTitle      = GetSourceListTitle(toggleButton);
                string  tabTitle       = GetSourceTabTitle(toggleButton);
                string  parent         = FormatParentName(GetSourceParent(sender, 0) ?? "");
                string  pHeader        = GetSourceParentHeader(toggleButton);
                string  btnName        = FormatToggleButtonName(toggleButton);
                string  eventName      = $"{parent}{btnName}";
                        eventName      = FormatName(eventName);
                               
                AdditionalInfo         = $"{windowName}{listTitle}{tabTitle}{pHeader}";

                if (_addOwner)
                {
                    AdditionalInfo += OwnerInfo;
                }

                AdditionalInfo = FormatName(AdditionalInfo);

                SendEvent(eventName, AdditionalInfo);
            }
        }

        public void GATrackComboBoxSelection(object sender, RoutedEventArgs e)
        {
            ComboBox combo = sender as ComboBox;
            // Only selections made while the drop-down is open are reported, so changes from code
            // or bindings on a closed combo send nothing.
            if (combo.IsDropDownOpen)
            {
                string  windowName  = GetSourceWindowTitle(combo);
                string  listTitle   = GetSourceListTitle(combo);
                string  tabTitle    = GetSourceTabTitle(combo);
                string  pHeader     = GetSourceParentHeader(combo);
                string  cbName      = FormatComboBoxName(combo);
                string  selValue    = GetComboBoxSelectedValue(combo);
                // Unlike the button handlers, the name has no parent prefix: it is the combo name
                // followed by the selected value.
                string  eventName   = $"{cbName}{selValue}";
                        eventName   = FormatName(eventName);

                AdditionalInfo      = $"{windowName}{listTitle}{tabTitle}{pHeader}";

                if (_addOwner)
                {
                    AdditionalInfo += OwnerInfo;
                }

                AdditionalInfo = FormatName(AdditionalInfo);

                SendEvent(eventName, AdditionalInfo);
            }
            return;
        }

        /// <summary>
        /// Uses the window that owns the element, not _window. Returns empty when _window is null,
        /// and null when the element has no owning window.
        /// </summary>
        private string GetSourceWindowTitle(FrameworkElement element)
        {
            string title = string.Empty;
            if(_window != null)
            {
                title = Window.GetWindow(element)?.Title;
            }
            return title;
        }

        /// <summary>
        /// Takes the selected TabItems from the cached scan in reverse scan order and joins their
        /// headers. A non-string header contributes its DisplayName property, read by reflection.
        /// </summary>
        private string GetSourceTabTitle(FrameworkElement element)
        {
            string sourceTab    = string.Empty;

            if (_window != null)
            {
                var         tabs  = FindElementsInActiveWindow<TabItem>().Where(x => x.IsSelected).ToList();

                for(int i = tabs.Count - 1; i >= 0; i--)
                {
                    if(tabs[i]?.Header is string && tabs[i]?.Header.ToString() != "") sourceTab = sourceTab + tabs[i]?.Header.ToString();
                    else sourceTab = sourceTab + GetPropertyValue<string>(tabs[i]?.Header, "DisplayName") ?? string.Empty;
                }
            }
            return sourceTab;
        }

        /// <summary>
        /// Uses the first selected ListViewItem in the cache and reads the Name property of its
        /// content; returns empty when no item is selected.
        /// </summary>
        private string GetSourceListTitle(FrameworkElement element)
        {
            string    sourceList = string.Empty;

            if (_window != null)
            {
                sourceList = GetPropertyValue<string>((FindElementsInActiveWindow<ListViewItem>().FirstOrDefault(x => x.IsSelected))?.Content, "Name") ?? string.Empty;
            }
            return sourceList;
        }

        /// <summary>
        /// For any other case, the result is the element's full type name followed recursively by
        /// its logical parent's result, so the string ends with the outermost ancestor. A
        /// parentless element with a DataContext returns the DataContext's ToString instead of its
        /// type name.
        /// </summary>
        private string GetSourceParent(object element, int parentLevel = 0)
        {
            if (_window != null && _window is UserControl && !string.IsNullOrEmpty(_window.Name)) return _window.Name;
            
            string parentName = $"{element?.GetType()}";
            if (element is FrameworkElement)
            {
                if ((element as FrameworkElement)?.Parent != null)
                {
                    parentName = parentName + $"{GetSourceParent((element as FrameworkElement).Parent, parentLevel + 1)}";
                }
                else if ((element as FrameworkElement)?.DataContext != null)
                    parentName = ((element as FrameworkElement)?.DataContext).ToString();
            }

            return parentName;
        }

        /// <summary>
        /// Finds the nearest visual ancestor that is a HeaderedContentControl (such as a GroupBox,
        /// Expander or TabItem) and returns its header text, or empty.
        /// </summary>
        private string GetSourceParentHeader(FrameworkElement element)
        {
            string pHeader = string.Empty;

            var parent   = FindVisualParent<HeaderedContentControl>(element);

            if(parent != null)
            {
                pHeader      = parent.Header?.ToString() ?? string.Empty;
            }
            
            return pHeader;
        }

        /// <summary>
        /// A null, empty or non-string Tag gives an empty string.
        /// </summary>
        public static string GetButtonTag(Button button)
        {
            if ((button.Tag != null) && (button.Tag is string))
            {
                if (String.IsNullOrEmpty(button.Tag as string))
                {
                    return string.Empty;
                }
                else
                {
                    return (button.Tag as string);
                }
            }
            else
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// String content gets "Btn" appended; otherwise the Name is used, then the first Label or
        /// TextBlock text inside the button. For example, content "Save As" becomes "Save AsBtn",
        /// then "SaveAsBtn"; a Name of "exportButton" becomes "exportBtn".
        /// </summary>
        public static string FormatButtonName(Button button)
        {          
            string btnName      = button.Content is string ? button.Content as string + "Btn" : button.Name; 
            if(string.IsNullOrEmpty(btnName))
            {
                btnName = GetChildText(button);
            }

            btnName = btnName.Replace(" ", ""); 
            btnName = btnName.Replace("Button", "Btn");  
            btnName = btnName.Replace("button", "Btn");
            btnName = btnName.Replace("✕", "X");
            if (!btnName.Contains("Btn")) btnName = btnName + "Btn";
            return btnName;
        }

        private string FormatToggleButtonName(System.Windows.Controls.Primitives.ToggleButton toggleButton)
        {
            string tgleBtnName = toggleButton.Content is string ? toggleButton.Content as string : toggleButton.Name;
                   tgleBtnName = tgleBtnName.Replace(" ", "");
                             
            // When both Content and Name are empty, falls back to the Name property of the
            // DataContext.
            if (tgleBtnName == null || tgleBtnName == "") tgleBtnName = GetPropertyValue<string>(toggleButton.DataContext, "Name") ?? string.Empty;
            
            if(toggleButton is CheckBox)
            {
                tgleBtnName = tgleBtnName.Replace("CheckBox", "Chk");
                tgleBtnName = tgleBtnName.Replace("checkBox", "Chk");
                if (!tgleBtnName.Contains("Chk")) tgleBtnName = tgleBtnName + "Chk";

                // An unchecked or indeterminate box turns "Chk" into "UnChk". For example,
                // "ShowGridCheckBox" unchecked gives "ShowGridUnChk". Other toggle buttons always
                // get "Tgl" appended.
                if (toggleButton.IsChecked != true) tgleBtnName = tgleBtnName.Replace("Chk", "UnChk");
            }
            else
            {
                tgleBtnName = tgleBtnName + "Tgl";
            }

            return tgleBtnName;
        }

        /// <summary>
        /// Shortens "ComboBox" to "CoBx" and adds "CoBx" when it is missing; "viewComboBox" becomes
        /// "viewCoBx" and "Units" becomes "UnitsCoBx".
        /// </summary>
        private string FormatComboBoxName(ComboBox comboBox)
        {
            string comboBoxName = comboBox.Name;
            comboBoxName = comboBoxName.Replace(" ", "");
            comboBoxName = comboBoxName.Replace("ComboBox", "CoBx");
            comboBoxName = comboBoxName.Replace("comboBox", "CoBx");
            if (!comboBoxName.Contains("CoBx")) comboBoxName = comboBoxName + "CoBx";
            return comboBoxName;
        }

        /// <summary>
        /// Tries six properties in order and keeps the first non-empty one, then falls back to the
        /// item's ToString. With no selected item, ToString throws, the catch runs, and the empty
        /// or null value is returned.
        /// </summary>
        private string GetComboBoxSelectedValue(ComboBox comboBox)
        {
            string selValue = "";
            var    selItem  = comboBox.SelectedItem;

            selValue        = GetPropertyValue<string>(selItem, "Name");
            if (string.IsNullOrEmpty(selValue)) selValue = GetPropertyValue<string>(selItem, "DisplayName");
            if (string.IsNullOrEmpty(selValue)) selValue = GetPropertyValue<string>(selItem, "ConfigurationName");
            if (string.IsNullOrEmpty(selValue)) selValue = GetPropertyValue<string>(selItem, "Description");
            if (string.IsNullOrEmpty(selValue)) selValue = GetPropertyValue<string>(selItem, "Value");
            if (string.IsNullOrEmpty(selValue)) selValue = GetPropertyValue<string>(selItem, "ValueKPROP");
            if (string.IsNullOrEmpty(selValue))
            {
                try
                {
                    return selValue = selItem.ToString();
                }
                catch { }
            }
            return selValue;
        }

        /// <summary>
        /// Keeps only the text after the last dot and then formats it. For example,
        /// "MyApp.Ui.ExportView" gives "ExportView", and FormatName turns that into "Export".
        /// </summary>
        public static string FormatParentName(string parent)
        {
            return FormatName(parent.Split('.').LastOrDefault() ?? "");
        }

        /// <summary>
        /// Removes the listed fragments, "View" when not followed by "s", "VM", underscores,
        /// dashes, brackets, parentheses, slashes, pipes, spaces, line breaks and "$". For example,
        /// "Main_View (1)" gives "Main_ (1)", then "Main (1)", then "Main1"; "ViewsPanel" keeps its
        /// "Views".
        /// </summary>
        public static string FormatName(string name)
        {
            if (string.IsNullOrEmpty(name))
                return string.Empty;

            name = name.Replace("TreeViewNodeProvider", "").Replace("DisplayNameKey", "").Replace("CustomConnectionBase", "").Replace("RuleParameterExtended", "")
                       .Replace("NameIRuleParameterProviderExtended", "").Replace("ScrollerWINDOWWIDTH", "").Replace("String", "").Replace("TextNotes", "")
                       .Replace("VConnectionsrule", "").Replace("TreeWindowTab", "");

            name = System.Text.RegularExpressions.Regex.Replace(name, "View(?!s)", "");
            name = name.Replace("VM", "");
            name = name.Replace("__", "");
            name = name.Replace("_", "");
            name = name.Replace("-", "");
            name = name.Replace("[", "");
            name = name.Replace("]", "");
            name = name.Replace("(", "");
            name = name.Replace(")", "");
            name = name.Replace("/", "");
            name = name.Replace("|", "");
            name = name.Replace(" ", "");
            name = name.Replace("  ", "");
            name = name.Replace("\n", "");
            name = name.Replace("\r", "");
            name = name.Replace("$", "");

            return name;
        }

        /// <summary>
        /// For example, "command_cExport" is formatted to "commandcExport"; the prefix "command" is
        /// dropped (case-insensitive), giving "cExport"; one leading lowercase "c" is dropped,
        /// giving "Export"; "Cmd" is appended, giving "ExportCmd".
        /// </summary>
        public static string FormatCommandName(string name)
        {
            if (string.IsNullOrEmpty(name))
                return string.Empty;

            name = FormatName(name);

            if (name.StartsWith("command", StringComparison.OrdinalIgnoreCase))
            {
                name = name.Substring("command".Length);
            }
            
            if (name.StartsWith("c"))
            {
                name = name.Substring(1);
            }

            if (!name.EndsWith("Cmd"))
            {
                name = name + "Cmd";
            }
            return name;
        }

        /// <summary>
        /// Always sends a success event. Clearing the remembered name right after sending means
        /// Ga4Helper's duplicate check never suppresses events from these handlers.
        /// </summary>
        private    void              SendEvent(string eventName, string additionalInfo)
        {
            Ga4Helper.SendSuccessEventToGa(eventName, additionalInfo);
            Ga4Helper.ClearCurrentEventName();
            AdditionalInfo = "";
        }

        /// <summary>
        /// Flushes every queued event through Ga4Helper.SendEvents before releasing references.
        /// </summary>
        public void                  Dispose()
        {
            Ga4Helper.SendEvents();

            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void       Dispose(bool disposing)
        {
            if (disposing)
            {
                // Handlers stay subscribed to the controls; only this object's references are
                // cleared.
                _window          = null;
                _trackedElements = null;
                AdditionalInfo   = "";
            }
        }

        /// <summary>
        /// Reads a public property by reflection. Returns default when the object is null, the
        /// property does not exist, or the value cannot be cast to T.
        /// </summary>
        private static T GetPropertyValue<T>(object obj, string propName)
        {
            try
            {
                var prop = obj?.GetType().GetProperty(propName);
                return (T)(prop?.GetValue(obj, null));
            }
            catch
            {
                return default;
            }
        }

        /// <summary>
        /// Lazy depth-first walk that yields the parent before its children and includes the
        /// starting element itself.
        /// </summary>
        private IEnumerable<T> FindElements<T>(DependencyObject parent) where T : DependencyObject
        {
            if (parent == null) yield break;
            if (parent is T result) yield return result;

            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
            {
                var child = VisualTreeHelper.GetChild(parent, i);
                foreach (var foundElement in FindElements<T>(child))
                {
                    yield return foundElement;
                }
            }
        }

        /// <summary>
        /// Filters the cached snapshot rather than walking the live tree; the list is empty until
        /// the first layout scan.
        /// </summary>
        private IEnumerable<T> FindElementsInActiveWindow<T>()
        {
            return _windowElements.OfType<T>();
        }

        /// <summary>
        /// Returns the text of the first Label or TextBlock found in depth-first visual order, or
        /// empty if there is none.
        /// </summary>
        private static string GetChildText(FrameworkElement parent)
        {
            if (parent == null) return string.Empty;

            foreach(var child in FindVisualChildren<FrameworkElement>(parent))
            {
                if(child is Label)
                {
                    var label = child as Label;
                    return label?.Content?.ToString() ?? string.Empty;
                }else if(child is TextBlock)
                {
                    var textBlock = child as TextBlock;
                    return textBlock.Text ?? string.Empty;
                }
            }

            return string.Empty;
        }

        private void OnWindowClosed(object sender, EventArgs e)
        {
            // Dispose runs 100 ms later on a thread-pool continuation, not on the UI thread.
            System.Threading.Tasks.Task.Delay(100).ContinueWith(_ => 
            {
                Dispose();
            });
        }

        private void OnControlUnloaded(object sender, RoutedEventArgs e)
        {
            System.Threading.Tasks.Task.Delay(100).ContinueWith(_ => {
                Dispose();
            });
        }
        /// <summary>
        /// Unlike FindElements, this walk never yields the starting element itself.
        /// </summary>
        private static IEnumerable<T> FindVisualChildren<T>(DependencyObject parent) where T : DependencyObject
        {
            if (parent != null)
            {
                int count = VisualTreeHelper.GetChildrenCount(parent);
                for (int i = 0; i < count; i++)
                {
                    DependencyObject child = VisualTreeHelper.GetChild(parent, i);
                    if (child is T found)
                    {
                        yield return found;
                    }

                    foreach (T childOfChild in FindVisualChildren<T>(child))
                    {
                        yield return childOfChild;
                    }
                }
            }
        }

        /// <summary>
        /// Uses the button's Text, falling back to its Name; formats it and appends "Btn" unless
        /// already present.
        /// </summary>
        public static string GetFormButtonName(System.Windows.Forms.Button button)
        {
            if (button == null) return string.Empty;
            string btnName = button.Text;
            if (string.IsNullOrEmpty(btnName)) btnName = button.Name;

            btnName = FormatName(btnName);
            if (!btnName.Contains("Btn")) btnName = btnName + "Btn";
            return btnName;
        }

        /// <summary>
        /// Returns the form's Text, or its Name if the text is empty; returns empty when the button
        /// is on no form.
        /// </summary>
        public static string GetButtonParentFormName(System.Windows.Forms.Button button)
        {
            if (button == null) return string.Empty;

            string parentName = string.Empty;
            var    parent     = button.FindForm();

            if (parent != null)
            {
                parentName = parent.Text;
                if (string.IsNullOrEmpty(parentName)) parentName = parent.Name;
            }

            parentName = FormatName(parentName);
            return parentName;
        }

        /// <summary>
        /// Sends the collected events and drops the tracking when the window closes, or when a control that is no
        /// window unloads.
        /// </summary>
        private void DisposeGAHelperOnWindowClose()
        {
            if (_window is Window window)
            {
                window.Closed += OnWindowClosed;
            }
            else if (_window != null)
            {
                _window.Unloaded += OnControlUnloaded;
            }
        }

        /// <summary>
        /// Walks visual parents starting above the given element, so the element itself never
        /// matches; returns null when no ancestor of type T exists.
        /// </summary>
        internal static T FindVisualParent<T>(DependencyObject child) where T : DependencyObject
        {
            DependencyObject parent = child == null ? null : VisualTreeHelper.GetParent(child);
            while (parent != null && !(parent is T))
            {
                parent = VisualTreeHelper.GetParent(parent);
            }
            return parent as T;
        }
    }
}
