/*
 * Builds an add-in's ribbon panel from items queued beforehand. The add-in supplies callbacks for
 * localized strings, bitmaps and the help link, and Menu and PulldownMenuItem reach them through
 * this class while making items. AddMenuItem queues the items in panel order, and BuildMenu,
 * called after them, makes the tab and panel and then walks the queue. Add picks each item's form
 * by its type, and stacks go through AddStack.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Autodesk.Revit.UI;

namespace GarveDex.Revit.MenuBuilder.Ribbon
{
    /// <summary>
    /// Builds an add-in's menu on the ribbon: the items added, in order, on one panel of a tab.
    /// </summary>
    public class MenuBuilder
    {
        private readonly UIControlledApplication _application;
        private readonly Func<string, string> _getLocalizedString;
        private readonly Func<string, Bitmap> _getLocalizedBitmap;
        private readonly Func<string> _getEHelpLink;
        /// <summary>
        /// BuildMenu reads this list when it runs, so items added afterwards are not shown.
        /// </summary>
        private readonly List<IMenuItem> _menuItems = new List<IMenuItem>();

        public MenuBuilder(UIControlledApplication application, string assemblyPath, Func<string, string> getLocalizedString,
            Func<string, Bitmap> getLocalizedBitmap, Func<string> getEHelpLink)
        {
            _application = application;
            AssemblyPath = assemblyPath;
            _getLocalizedString = getLocalizedString;
            _getLocalizedBitmap = getLocalizedBitmap;
            _getEHelpLink = getEHelpLink;
        }

        public string AssemblyPath { get; }

        public string GetLocalizedString(string key) => _getLocalizedString(key);

        public Bitmap GetLocalizedBitmap(string key) => _getLocalizedBitmap(key);

        public string GetEHelpLink() => _getEHelpLink();

        public void AddMenuItem(IMenuItem menuItem)
        {
            _menuItems.Add(menuItem);
        }

        /// <summary>
        /// Creates the panel <paramref name="panelName"/> on the tab <paramref name="tabName"/> (made where
        /// another add-in has not made it yet) and the items on it.
        /// </summary>
        public RibbonPanel BuildMenu(string tabName, string panelName)
        {
            // Any exception from creating the tab is ignored, so several add-ins can put their
            // panels on the same tab.
            try
            {
                _application.CreateRibbonTab(tabName);
            }
            catch (Exception)
            {
                // the tab is there already
            }
            var panel = _application.CreateRibbonPanel(tabName, panelName);
            foreach (var menuItem in _menuItems)
            {
                Add(panel, menuItem);
            }
            return panel;
        }

        private void Add(RibbonPanel panel, IMenuItem menuItem)
        {
            // A SplitMenuItem also matches the PulldownMenuItem case, and its override makes a
            // split button. Any other item, a Separator included, becomes a separator line.
            switch (menuItem)
            {
                case Command command:
                    command.Created((PushButton)panel.AddItem(command.CreateButtonData(false)));
                    break;
                case PulldownMenuItem pulldown:
                    pulldown.CreateDropDownButton(this).AddTo(panel);
                    break;
                case StackMenuItem stack:
                    AddStack(panel, stack);
                    break;
                default:
                    panel.AddSeparator();
                    break;
            }
        }

        private void AddStack(RibbonPanel panel, StackMenuItem stack)
        {
            // AddStackedItems takes only two or three items, so any other count puts each item on
            // the panel by itself. A stack of one command gives one ordinary button, an empty
            // stack adds nothing, and four items give four buttons side by side.
            if (stack.Items.Count != 2 && stack.Items.Count != 3)
            {
                foreach (var item in stack.Items)
                {
                    if (item is Command command)
                    {
                        command.Created((PushButton)panel.AddItem(StackedButtonData(command, stack)));
                    }
                    else
                    {
                        Add(panel, item);
                    }
                }
                return;
            }
            // dropDowns runs parallel to stack.Items, holding a DropDownButton for each drop-down
            // and null for everything else, so index i pairs an item with its data and with the
            // ribbon item created from it.
            var dropDowns = stack.Items.Select(item => (item as PulldownMenuItem)?.CreateDropDownButton(this)).ToList();
            // Every item that is not a drop-down is cast to Command here, so a stack of two or
            // three may hold only commands and drop-downs.
            var data = stack.Items.Select((item, i) => dropDowns[i] != null
                ? (RibbonItemData)dropDowns[i].CreateButtonData()
                : StackedButtonData((Command)item, stack)).ToList();
            var created = data.Count == 2 ? panel.AddStackedItems(data[0], data[1]) : panel.AddStackedItems(data[0], data[1], data[2]);
            // Created runs only after AddStackedItems returns, because a drop-down's commands and
            // its split setting are attached to the live button.
            for (var i = 0; i < created.Count; i++)
            {
                if (dropDowns[i] != null)
                {
                    dropDowns[i].Created((PulldownButton)created[i]);
                }
                else
                {
                    ((Command)stack.Items[i]).Created((PushButton)created[i]);
                }
            }
        }

        private static PushButtonData StackedButtonData(Command command, StackMenuItem stack)
        {
            var data = command.CreateButtonData(false);
            if (!stack.ShowMenuItemTitle)
            {
                data.Text = string.Empty;
            }
            // This second ButtonImages.Set replaces the images CreateButtonData set, putting the
            // large image in both slots.
            if (stack.UseMenuItemLargeImage)
            {
                ButtonImages.Set(data, command.LargeImage, command.LargeImage);
            }
            return data;
        }
    }
}
