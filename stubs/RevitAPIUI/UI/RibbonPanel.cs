// Stand-in for the Revit API (RevitAPIUI.dll), written from this project's calls; not Autodesk's code.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.UI
{
    /// <summary>A panel on a ribbon tab; it records the items created on it, in order.</summary>
    public class RibbonPanel
    {
        readonly List<RibbonItem> _items = new List<RibbonItem>();

        internal RibbonPanel(string tabName, string name)
        {
            TabName = tabName;
            Name = name;
        }

        /// <summary>Stand-in: the tab the panel was created on, for the host's listing.</summary>
        public string TabName { get; }
        public string Name { get; }

        public RibbonItem AddItem(RibbonItemData itemData)
        {
            var item = Create(itemData);
            _items.Add(item);
            return item;
        }

        /// <summary>
        /// Stacked items are recorded exactly as if each were added with AddItem, so GetItems
        /// cannot tell them from plain items. Revit shows them in one column.
        /// </summary>
        public IList<RibbonItem> AddStackedItems(RibbonItemData item1, RibbonItemData item2) => AddStacked(item1, item2);

        public IList<RibbonItem> AddStackedItems(RibbonItemData item1, RibbonItemData item2, RibbonItemData item3) => AddStacked(item1, item2, item3);

        IList<RibbonItem> AddStacked(params RibbonItemData[] data) => data.Select(AddItem).ToList();

        /// <summary>A line between items: nothing to list.</summary>
        public void AddSeparator() { }

        public IList<RibbonItem> GetItems() => _items.ToList();

        static RibbonItem Create(RibbonItemData data)
        {
            switch (data)
            {
                case ToggleButtonData toggle: return new ToggleButton(toggle);
                case PushButtonData push: return new PushButton(push);
                case SplitButtonData split: return new SplitButton(split);
                case PulldownButtonData pulldown: return new PulldownButton(pulldown);
                case ComboBoxData comboBox: return new ComboBox(comboBox);
                case TextBoxData textBox: return new TextBox(textBox);
                default: throw new ArgumentException("This item cannot be added to a panel.", nameof(data));
            }
        }
    }

    /// <summary>Stand-in: the tabs and panels an application created, in order.</summary>
    internal class Ribbon
    {
        internal const string AddInsTab = "Add-Ins";
        readonly List<string> _tabs = new List<string>();
        readonly List<RibbonPanel> _panels = new List<RibbonPanel>();

        internal IList<string> Tabs => _tabs.ToList();

        /// <summary>
        /// Revit also refuses a new custom tab once its maximum number of custom tabs exists. This
        /// stub keeps no such count, so only an empty or repeated name is rejected.
        /// </summary>
        internal void CreateTab(string tabName)
        {
            if (string.IsNullOrEmpty(tabName) || _tabs.Contains(tabName))
                throw new ArgumentException("The tab name is empty or a tab of that name already exists.", nameof(tabName));
            _tabs.Add(tabName);
        }

        internal RibbonPanel CreatePanel(string tabName, string panelName)
        {
            if (tabName == AddInsTab && !_tabs.Contains(AddInsTab))
                _tabs.Add(AddInsTab);
            if (!_tabs.Contains(tabName))
                throw new ArgumentException("No tab of that name exists.", nameof(tabName));
            if (string.IsNullOrEmpty(panelName) || _panels.Any(p => p.TabName == tabName && p.Name == panelName))
                throw new ArgumentException("The panel name is empty or the tab holds a panel of that name.", nameof(panelName));
            var panel = new RibbonPanel(tabName, panelName);
            _panels.Add(panel);
            return panel;
        }

        internal List<RibbonPanel> GetPanels(string tabName)
        {
            if (tabName != AddInsTab && !_tabs.Contains(tabName))
                throw new ArgumentException("No tab of that name exists.", nameof(tabName));
            return _panels.Where(p => p.TabName == tabName).ToList();
        }
    }
}
