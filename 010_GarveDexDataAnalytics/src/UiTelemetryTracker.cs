/*
 * Watches a WPF window or user control for clicks on buttons, toggle buttons and check boxes, for
 * combo box and tab selections and for text box edits, and turns each into a TelemetryEvent sent
 * through TelemetryController. Callers create a tracker with Init, may narrow the element kinds
 * with SetTrackedElements, then call AttachElementTracking to register routed handlers on the
 * root. Each handler builds an event name from a parent name and the element's name, cut by
 * First40. It adds info from the window title, the selected list item, selected tabs, the
 * enclosing header and the tag. Names, parents, infos and finished events are cached per element,
 * so the first interaction fixes what later ones send. Handlers swallow all exceptions, so a
 * telemetry failure does not reach the UI.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using TelemetryControllerClient = GarveDex.DataAnalytics.TelemetryController;
using TelemetryEventClient = GarveDex.DataAnalytics.TelemetryEvent;
using TelemetryTextValueFormatterClient = GarveDex.DataAnalytics.TelemetryTextValueFormatter;
using TelemetryUiPropertiesClient = GarveDex.DataAnalytics.TelemetryUiProperties;
using GarveDex.DataAnalytics.GoogleAnalytics;

namespace GarveDex.DataAnalytics
{
    public partial class UiTelemetryTracker
    {
        /// <summary>
        /// Shared by every tracker; appended to additional info only for trackers created with
        /// addOwner, and only when an element's info is first computed.
        /// </summary>
        public static string OwnerInfo { get; set; } = "";

        ContentControl _window;
        bool _addOwner;
        readonly string _parentSourceName;
        bool _layoutScanPending;
        EventHandler _layoutUpdatedHandler;
        HashSet<FrameworkElement> _trackedElements = new HashSet<FrameworkElement>();
        List<FrameworkElement> _windowElements = new List<FrameworkElement>();
        bool _trackButtonClicks = true;
        bool _trackToggleButtonClicks = true;
        bool _trackCheckBox = true;
        bool _trackTextChanged = true;
        /// <summary>
        /// SetTrackedElements leaves this flag as it is, so selection tracking stays on.
        /// </summary>
        bool _trackListSelection = true;

        /// <summary>
        /// Per-element caches keyed by the element instance. Entries are added but not removed
        /// here, so an element keeps the name and info computed on its first interaction even if
        /// titles or tabs change later.
        /// </summary>
        Dictionary<object, TelemetryEventClient> _trackedButtonEventsDataCache = new Dictionary<object, TelemetryEventClient>();
        Dictionary<object, TelemetryEventClient> _trackedSelectorEventsDataCache = new Dictionary<object, TelemetryEventClient>();
        Dictionary<object, TelemetryEventClient> _trackedTextBoxEventsDataCache = new Dictionary<object, TelemetryEventClient>();
        /// <summary>
        /// Elements found untrackable once; buttons and selectors found here are skipped on later
        /// events.
        /// </summary>
        HashSet<object> _invalidButtonsCache = new HashSet<object>();
        Dictionary<object, string> _trackedElementNameCache = new Dictionary<object, string>();
        Dictionary<object, string> _trackedParentNameCache = new Dictionary<object, string>();
        Dictionary<object, bool> _trackedElementNameIsByTelemetryCache = new Dictionary<object, bool>();
        Dictionary<object, string> _trackedElementAdditionalInfoCache = new Dictionary<object, string>();
        /// <summary>
        /// Private; instances come from Init.
        /// </summary>
        UiTelemetryTracker(ContentControl window, string parentSourceName = "", bool addOwner = false)
        {
            _window = window;
            _parentSourceName = parentSourceName;
            _addOwner = addOwner;
        }

        public static UiTelemetryTracker Init(ContentControl window, string parentSourceName = "", bool addOwner = false)
        {
            return new UiTelemetryTracker(window, parentSourceName, addOwner);
        }

        public UiTelemetryTracker SetTrackedElements(bool trackButtonClicks, bool trackToggleButtonClicks, bool trackCheckBox, bool trackTextChanged)
        {
            _trackButtonClicks = trackButtonClicks;
            _trackToggleButtonClicks = trackToggleButtonClicks;
            _trackCheckBox = trackCheckBox;
            _trackTextChanged = trackTextChanged;
            return this;
        }

        /// <summary>
        /// Does nothing when TelemetryController reports it is empty. Handlers are registered with
        /// handledEventsToo set, so clicks and selections a control has already handled still
        /// arrive. Each call registers them again, so call it once per root to avoid sending every
        /// event twice.
        /// </summary>
        public UiTelemetryTracker AttachElementTracking()
        {
            if (TelemetryControllerClient.IsEmpty())
                return this;

            // One Click handler serves buttons, toggle buttons and check boxes;
            // DoNotTrackButtonBaseClick applies the per-type flags.
            if (_trackButtonClicks || _trackToggleButtonClicks || _trackCheckBox)
                _window.AddHandler(ButtonBase.ClickEvent, new RoutedEventHandler(OnButtonClicked), true);

            if (_trackListSelection)
                _window.AddHandler(Selector.SelectedEvent, new RoutedEventHandler(OnListSelectedEvent), true);

            if (_trackTextChanged)
                _window.AddHandler(TextBoxBase.TextChangedEvent, new RoutedEventHandler(OnTextChangedEvent), true);

            return this;
        }

        /// <summary>
        /// Fires on every text change, so typing a word sends one event per change. Only boxes with
        /// a telemetry name are tracked; the Name property is not used as a fallback here.
        /// </summary>
        void OnTextChangedEvent(object sender, RoutedEventArgs e)
        {
            try
            {
                if (!(e?.Source is TextBoxBase textBox)) return;

                // A cached event is resent as is, skipping the name and info lookups.
                if (_trackedTextBoxEventsDataCache.TryGetValue(textBox, out TelemetryEventClient eventData))
                {
                    TelemetryControllerClient.Send(eventData);
                    return;
                }

                var textBoxName = TelemetryUiPropertiesClient.GetTelemetryName(textBox) ?? string.Empty;

                if (string.IsNullOrWhiteSpace(textBoxName))
                {
                    _invalidButtonsCache.Add(textBox);
                    return;
                }

                var name = $"{GetParentName(textBox)}_{textBoxName}";
                var additionalInfo = GetAdditionalInformation(textBox);
                // Caches one event and sends a separately created one with the same name, info and
                // value 1.
                _trackedTextBoxEventsDataCache[textBox] = TelemetryEventClient.Create(TelemetryTextValueFormatterClient.First40(name), additionalInfo, 1);
                TelemetryControllerClient.Send(TelemetryEventClient.Create(TelemetryTextValueFormatterClient.First40(name), additionalInfo, 1));
                return;
            }
            catch { }
        }

        /// <summary>
        /// Selector.SelectedEvent is raised by item containers, so the owning selector is worked
        /// out from the original source. A ListBoxItem maps to its ComboBox and a TabItem to its
        /// TabControl, first through ItemsControlFromItemContainer, then by walking visual parents.
        /// Items whose owner is neither return without sending.
        /// </summary>
        void OnListSelectedEvent(object sender, RoutedEventArgs e)
        {
            try
            {
                var selector = e?.Source as Selector;
                var sourceSelector = e?.OriginalSource as Selector;
                var itemName = string.Empty;
                if (sourceSelector == null)
                {
                    if (e?.OriginalSource is ListBoxItem listBoxItem)
                    {
                        sourceSelector = ItemsControl.ItemsControlFromItemContainer(listBoxItem) as ComboBox
                            ?? FindVisualParent<ComboBox>(listBoxItem);
                        itemName = GetElementName(listBoxItem, out _);
                    }
                }

                if (sourceSelector == null)
                {
                    if (e?.OriginalSource is TabItem tabItem)
                    {
                        sourceSelector = ItemsControl.ItemsControlFromItemContainer(tabItem) as TabControl
                            ?? FindVisualParent<TabControl>(tabItem);
                        itemName = GetElementName(tabItem, out _);
                    }
                }

                if (sourceSelector == null)
                    return;

                // The selected item's name is kept only when TelemetryTrackSelectedItem is set on
                // the selector; otherwise every selection in that selector shares one event.
                if (!TelemetryUiPropertiesClient.GetTelemetryTrackSelectedItem(sourceSelector))
                {
                    itemName = string.Empty;
                }


                // Only events without an item name are cached, since an item name changes the
                // event name per selection. This lookup runs before the invalid and do-not-track
                // checks, which act only on uncached passes.
                if (string.IsNullOrWhiteSpace(itemName) && _trackedSelectorEventsDataCache.TryGetValue(sourceSelector, out TelemetryEventClient eventData))
                {
                    TelemetryControllerClient.Send(eventData);
                    return;
                }

                if (_invalidButtonsCache.Contains(sourceSelector))
                    return;

                if (TelemetryUiPropertiesClient.GetTelemetryDoNotTrack(sourceSelector))
                {
                    _invalidButtonsCache.Add(sourceSelector);
                    return;
                }

                var btnName = GetElementName(sourceSelector, out _);
                if (string.IsNullOrWhiteSpace(btnName))
                {
                    _invalidButtonsCache.Add(sourceSelector);
                    return;
                }

                string parentName = GetParentName(sourceSelector);
                // e.Source is put in the middle only when it differs from the resolved selector.
                // Example: parent Main, source Tabs, selector Colors and item Red give
                // Main_Tabs_Colors_Red before First40.
                string selectorName = selectorName = selector == null ? string.Empty : selector.Equals(sourceSelector) ? string.Empty : GetElementName(selector, out _);
                var telemetryName = string.IsNullOrWhiteSpace(selectorName) ? $"{parentName}_{btnName}" : $"{parentName}_{selectorName}_{btnName}";
                if (!string.IsNullOrWhiteSpace(itemName))
                    telemetryName = $"{telemetryName}_{itemName}";
                var additionalInfo = GetAdditionalInformation(sourceSelector);
                if (string.IsNullOrWhiteSpace(itemName))
                    _trackedSelectorEventsDataCache[sourceSelector] = TelemetryEventClient.Create(TelemetryTextValueFormatterClient.First40(telemetryName), additionalInfo, 1);
                TelemetryControllerClient.Send(TelemetryEventClient.Create(TelemetryTextValueFormatterClient.First40(telemetryName), additionalInfo, 1));
                return;
            }
            catch { }
        }

        /// <summary>
        /// Checks run in this order: the invalid cache, then the cached event, then the
        /// do-not-track and type flags, then excluded names, then name lookup. Every rejection
        /// after the cache lookup adds the button to the invalid cache, so later clicks return at
        /// once.
        /// </summary>
        void OnButtonClicked(object sender, RoutedEventArgs e)
        {
            try
            {
                if (!(e?.OriginalSource is ButtonBase btn))
                {
                    return;
                }

                if (_invalidButtonsCache.Contains(btn))
                    return;

                if (_trackedButtonEventsDataCache.TryGetValue(e.OriginalSource, out TelemetryEventClient eventData))
                {
                    TelemetryControllerClient.Send(eventData);
                    return;
                }

                if (DoNotTrackButtonBaseClick(btn))
                {
                    _invalidButtonsCache.Add(btn);
                    return;
                }

                // Matched case-insensitively; these names and any name starting with PART_ are
                // never tracked.
                if (btn.Name.Equals("MinimizeButton", StringComparison.OrdinalIgnoreCase) ||
                    btn.Name.Equals("MaximizeButton", StringComparison.OrdinalIgnoreCase) ||
                    btn.Name.Equals("MaximizeRestoreButton", StringComparison.OrdinalIgnoreCase) ||
                    btn.Name.Equals("toggleButton", StringComparison.OrdinalIgnoreCase) ||
                    btn.Name.Equals("Expander", StringComparison.OrdinalIgnoreCase) ||
                    btn.Name.StartsWith("PART_", StringComparison.OrdinalIgnoreCase))
                {
                    _invalidButtonsCache.Add(btn);
                    return;
                }

                var telemetryByName = false;
                var btnName = GetElementName(btn, out telemetryByName);
                if (string.IsNullOrEmpty(btnName))
                {
                    _invalidButtonsCache.Add(btn);
                    return;
                }

                string parentName = GetParentName(btn);

                string formatedBtnName;
                // Names from the telemetry property are used verbatim; other names have Btn,
                // Toggle and similar parts stripped and are formatted by button kind.
                if (!telemetryByName)
                {
                    var toggleButton = e.OriginalSource as ToggleButton;
                    formatedBtnName = toggleButton != null ? FormatToggleButtonName(btnName, toggleButton) : GetFormatedButtonName(btnName);
                }
                else
                {
                    formatedBtnName = btnName;
                }
                var telemetryName = TelemetryTextValueFormatterClient.First40($"{parentName}_{formatedBtnName}");
                var additionalInfo = GetAdditionalInformation(btn);
                // Keyed by OriginalSource, the same object as btn, so the next click takes the
                // cached path.
                _trackedButtonEventsDataCache[e.OriginalSource] = TelemetryEventClient.Create(telemetryName, additionalInfo, 1);
                TelemetryControllerClient.Send(_trackedButtonEventsDataCache[e.OriginalSource]);
                return;
            }
            catch { }
        }

        /// <summary>
        /// Order matters because CheckBox derives from ToggleButton. A CheckBox with _trackCheckBox
        /// false still passes the ToggleButton test when _trackToggleButtonClicks is true. A
        /// RadioButton falls under the toggle flag. ButtonBase types that are none of these, such
        /// as RepeatButton, are never tracked.
        /// </summary>
        bool DoNotTrackButtonBaseClick(FrameworkElement element)
        {
            if (TelemetryUiPropertiesClient.GetTelemetryDoNotTrack(element))
                return true;
            if (element is CheckBox && _trackCheckBox)
                return false;
            if (element is ToggleButton && _trackToggleButtonClicks)
                return false;
            if (element is Button && _trackButtonClicks)
                return false;

            return true;
        }

        /// <summary>
        /// Joins the parts with no separator, then formats the result and caches it per element.
        /// Example: title Editor, no selected list item or tab, header Options and tag Save give
        /// EditorOptionsSave.
        /// </summary>
        string GetAdditionalInformation(FrameworkElement element)
        {
            if (_trackedElementAdditionalInfoCache.TryGetValue(element, out var additionalInfo))
                return additionalInfo;

            var title = GetSourceWindowTitle(element);
            var sourceListTitle = GetSourceListTitle(element);
            var tab = GetSourceTabTitle(element);
            var header = GetSourceParentHeader(element);
            var btnTag = GetButtonTag(element);
            var info = $"{title}{sourceListTitle}{tab}{header}{btnTag}";
            if (_addOwner)
                info += OwnerInfo;

            info = TelemetryTextValueFormatterClient.FormatAdditionalInfo(info);
            _trackedElementAdditionalInfoCache[element] = info;
            return info;
        }

        /// <summary>
        /// A Window root always supplies its own title, even an empty one; other roots use the
        /// window hosting the element, or else the root's window.
        /// </summary>
        string GetSourceWindowTitle(FrameworkElement element)
        {
            if (_window is Window win)
                return win.Title;

            var window = Window.GetWindow(element) ?? Window.GetWindow(_window);

            if (!string.IsNullOrWhiteSpace(window?.Title))
                return window.Title;

            return string.Empty;
        }
        /// <summary>
        /// Ignores element and reads selected TabItems from _windowElements, joining them from last
        /// to first. String headers are used directly; other headers give their DisplayName
        /// property if they have one. Example: selected tabs Main then Details give DetailsMain.
        /// </summary>
        string GetSourceTabTitle(FrameworkElement element)
        {
            string tab = string.Empty;
            if (_window != null)
            {
                var tabs = FindElementsInActiveWindow<TabItem>().Where(x => x.IsSelected).ToList();
                for (int i = tabs.Count - 1; i >= 0; i--)
                {
                    if (tabs[i]?.Header is string && tabs[i]?.Header.ToString() != "")
                    {
                        tab += tabs[i]?.Header.ToString();
                        continue;
                    }

                    var propVal = GetPropertyValue<string>(tabs[i]?.Header, "DisplayName");
                    tab += propVal == null ? string.Empty : propVal;
                }
            }

            return tab;
        }

        /// <summary>
        /// Uses the first selected ListViewItem in _windowElements and reads the Name property of
        /// its content, or empty if there is none.
        /// </summary>
        string GetSourceListTitle(FrameworkElement element)
        {
            string lst = string.Empty;
            if (_window != null)
            {
                var selectedListItem = FindElementsInActiveWindow<ListViewItem>().FirstOrDefault(x => x.IsSelected);
                lst = GetPropertyValue<string>(selectedListItem?.Content, "Name") ?? string.Empty;
            }

            return lst;
        }

        /// <summary>
        /// Removes the fragments anywhere in the name, in this order, and maps ✕ to X before
        /// FormatButtonName; e.g. SaveBtn becomes Save and CloseButton becomes Close.
        /// </summary>
        public static string GetFormatedButtonName(string btnName)
        {
            return TelemetryTextValueFormatterClient.FormatButtonName(btnName.Replace("Btn", "").Replace("btn", "").Replace("Bt", "").Replace("bt", "").Replace("Button", "").Replace("button", "").Replace("✕", "X"));
        }

        /// <summary>
        /// Strips Toggle, CheckBox and Chk fragments, then formats check boxes and other toggle
        /// buttons with separate formatter methods.
        /// </summary>
        string FormatToggleButtonName(string btnName, ToggleButton toggleButton)
        {
            var btn = btnName.Replace("Toggle", "").Replace("toggle", "").Replace("CheckBox", "").Replace("checkBox", "").Replace("Chk", "").Replace("Chk", "").Replace("Chk", "").Replace("chk", "");
            if (toggleButton is CheckBox)
                return TelemetryTextValueFormatterClient.FormatCheckBoxNameChecked(btn);

            return TelemetryTextValueFormatterClient.FormatToggleButtonName(btn);
        }

        IEnumerable<T> FindElementsInActiveWindow<T>()
        {
            return _windowElements.OfType<T>();
        }

        /// <summary>
        /// Looks first at the telemetry name property, then at x:Name, then at a Name property on
        /// the DataContext read by reflection. byTelemetryName is true only for the first source
        /// and is cached. Example: no telemetry name, an empty Name and a DataContext whose Name is
        /// Export give Export with byTelemetryName false.
        /// </summary>
        string GetElementName(FrameworkElement element, out bool byTelemetryName)
        {
            if (_trackedElementNameCache.TryGetValue(element, out var name))
            {
                _ = _trackedElementNameIsByTelemetryCache.TryGetValue(element, out byTelemetryName);
                return name;
            }

            var telemetryName = TelemetryUiPropertiesClient.GetTelemetryName(element) ?? string.Empty;
            byTelemetryName = !string.IsNullOrWhiteSpace(telemetryName);
            _trackedElementNameIsByTelemetryCache[element] = byTelemetryName;

            if (string.IsNullOrWhiteSpace(telemetryName))
                telemetryName = element.Name;
            if (string.IsNullOrWhiteSpace(telemetryName))
                telemetryName = GetPropertyValue<string>(element.DataContext, "Name") ?? string.Empty;

            return telemetryName;
        }

        /// <summary>
        /// Reads a public property by reflection. A null object or a missing property gives null
        /// for reference types, and a failed cast or any thrown exception gives default(T).
        /// </summary>
        T GetPropertyValue<T>(object obj, string propName)
        {
            try
            {
                var val = obj?.GetType().GetProperty(propName)?.GetValue(obj, null);
                return (T)val;

            }
            catch
            {
                return default(T);
            }
        }

        /// <summary>
        /// A non-empty parentSourceName from Init overrides everything; otherwise the formatted
        /// result of GetSourceParent is cached per element.
        /// </summary>
        string GetParentName(FrameworkElement element)
        {
            if (!string.IsNullOrWhiteSpace(_parentSourceName))
                return _parentSourceName;

            if (_trackedParentNameCache.TryGetValue(element, out var telemetryPath))
                return telemetryPath;

            var val = TelemetryTextValueFormatterClient.FormatParentName(GetSourceParent(element));
            _trackedParentNameCache[element] = val;
            return val;
        }

        /// <summary>
        /// A Window root with a DataContext gives that DataContext's text for every element, and a
        /// named UserControl root gives its name. Otherwise it joins full type names up the logical
        /// Parent chain. At the top element with no parent, its DataContext text, if any, replaces
        /// its type name. Example: a Button in a StackPanel under a parentless Grid gives
        /// System.Windows.Controls.ButtonSystem.Windows.Controls.StackPanelSystem.Windows.Controls.Grid.
        /// </summary>
        string GetSourceParent(object element, int parentLevel = 0)
        {
            if (_window is Window && _window.DataContext != null)
                return _window.DataContext.ToString();

            if ((_window != null) && (_window is UserControl) && !string.IsNullOrEmpty(_window.Name))
                return _window.Name;

            string s = String.Format("{0}", element?.GetType());
            if (element is FrameworkElement fel)
            {
                if (fel.Parent != null)
                {
                    s += String.Format("{0}", GetSourceParent(fel.Parent, parentLevel + 1));
                }
                else
                {
                    if (fel.DataContext != null)
                        s = fel.DataContext.ToString();
                }
            }

            return s;
        }

        /// <summary>
        /// Takes the header of the nearest visual ancestor that is a HeaderedContentControl, such
        /// as an Expander or GroupBox.
        /// </summary>
        string GetSourceParentHeader(FrameworkElement element)
        {
            string result = string.Empty;
            var parent = FindVisualParent<HeaderedContentControl>(element);
            if (parent != null)
            {
                result = parent.Header?.ToString() ?? string.Empty;
            }
            return result;
        }


        /// <summary>
        /// Returns the Tag only when it is a non-empty string; any other Tag gives empty.
        /// </summary>
        public static string GetButtonTag(FrameworkElement element)
        {
            if (element.Tag != null && (element.Tag is string))
            {
                if (string.IsNullOrEmpty(element.Tag as string))
                    return string.Empty;

                return element.Tag as string;
            }

            return string.Empty;
        }

        private static T FindVisualParent<T>(DependencyObject child) where T : DependencyObject
            => Ga4TrackerHelper.FindVisualParent<T>(child);
    }
}
