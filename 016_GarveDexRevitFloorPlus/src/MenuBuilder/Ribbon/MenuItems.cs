using System.Collections.Generic;

namespace GarveDex.Revit.MenuBuilder.Ribbon
{
    /// <summary>
    /// An item of a ribbon menu: a command, a separator, a drop-down or a stack of items.
    /// </summary>
    public interface IMenuItem
    {
        string Name { get; set; }
    }

    /// <summary>
    /// A drop-down of commands; its title and images come from its name where it has no title.
    /// </summary>
    public class PulldownMenuItem : IMenuItem
    {
        public string Name { get; set; }
        public string Title { get; set; }
        public List<IMenuItem> Items { get; set; } = new List<IMenuItem>();
        public bool UseSmallImagesForChildItems { get; set; }

        internal virtual DropDownButton CreateDropDownButton(MenuBuilder menuBuilder)
        {
            return new DropDownButton(Name, Title ?? menuBuilder.GetLocalizedString(Name))
            {
                Items = Items,
                LargeImage = menuBuilder.GetLocalizedBitmap(Name + "32"),
                SmallImage = menuBuilder.GetLocalizedBitmap(Name + "16"),
                UseSmallImagesForChildItems = UseSmallImagesForChildItems
            };
        }
    }

    /// <summary>
    /// A drop-down whose face runs one of its commands.
    /// </summary>
    public class SplitMenuItem : PulldownMenuItem
    {
        public bool IsSynchronizedWithCurrentItem { get; set; } = true;

        internal override DropDownButton CreateDropDownButton(MenuBuilder menuBuilder)
        {
            var button = base.CreateDropDownButton(menuBuilder);
            button.IsSplit = true;
            button.IsSynchronizedWithCurrentItem = IsSynchronizedWithCurrentItem;
            return button;
        }
    }

    /// <summary>
    /// Two or three items one above the other; one item alone stands as a large button.
    /// </summary>
    public class StackMenuItem : IMenuItem
    {
        public string Name { get; set; }
        public string Title { get; set; }
        public List<IMenuItem> Items { get; set; } = new List<IMenuItem>();

        /// <summary>
        /// The items show their large image.
        /// </summary>
        public bool UseMenuItemLargeImage { get; set; }

        /// <summary>
        /// The items show their title beside their image.
        /// </summary>
        public bool ShowMenuItemTitle { get; set; } = true;
    }
}
