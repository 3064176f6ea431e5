using System.Collections.Generic;
using GarveDex.Revit.MenuBuilder.Sections;

namespace GarveDex.Revit.MenuBuilder.Ribbon
{
    /// <summary>
    /// Makes the items of a menu, with the texts, tooltips and images that the menu builder finds for them.
    /// </summary>
    public class Menu
    {
        private readonly MenuBuilder _menuBuilder;

        public Menu(MenuBuilder menuBuilder)
        {
            _menuBuilder = menuBuilder;
        }

        /// <summary>
        /// A button running the external command <typeparamref name="T"/>; its texts and images are found
        /// by the command's class name, and <paramref name="uniqueName"/> names a second button of it.
        /// </summary>
        public IMenuItem CreatePushItem<T>(string uniqueName = null)
        {
            var key = typeof(T).Name;
            var command = new Command(uniqueName ?? key, _menuBuilder.GetLocalizedString(key), _menuBuilder.AssemblyPath, typeof(T).FullName)
            {
                LargeImage = _menuBuilder.GetLocalizedBitmap(key + "32"),
                SmallImage = _menuBuilder.GetLocalizedBitmap(key + "16"),
                HelpUrl = _menuBuilder.GetEHelpLink()
            };
            var toolTip = _menuBuilder.GetLocalizedString(key + "Tooltip");
            var longDescription = _menuBuilder.GetLocalizedString(key + "TooltipLong");
            if (!string.IsNullOrWhiteSpace(toolTip) && !toolTip.StartsWith("$"))
            {
                command.ToolTip = toolTip;
            }
            if (!string.IsNullOrWhiteSpace(longDescription) && !longDescription.StartsWith("$"))
            {
                command.LongDescription = longDescription;
            }
            return command;
        }

        public IMenuItem CreateSeparator(string name = null)
        {
            return new Separator { Name = name };
        }

        public IMenuItem CreateSplitMenuItem(SplitMenuItem splitMenuItem)
        {
            return splitMenuItem;
        }

        public IMenuItem CreateStackMenuItem(StackMenuItem stackMenuItem)
        {
            return stackMenuItem;
        }

        public IMenuItem CreatePullDownItem(string name, string title, List<IMenuItem> items)
        {
            return new PulldownMenuItem { Name = name, Title = title, Items = items };
        }
    }
}
