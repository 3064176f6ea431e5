namespace GarveDex.CommonControls.UI.Commands
{
    /// <summary>
    /// The identity of a menu item or group: its caption, its id and its place among its siblings.
    /// </summary>
    public class MenuItemIdentification
    {
        private MenuItemIdentification(string displayName, string uid, int order)
        {
            DisplayName = displayName;
            Uid = uid;
            Order = order;
        }

        public string DisplayName { get; }

        public string Uid { get; }

        public int Order { get; }

        public static MenuItemIdentification Create(string displayName, string uid, int order = 0)
            => new MenuItemIdentification(displayName, uid, order);
    }
}
