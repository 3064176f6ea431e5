namespace GarveDex.BimTreeCore
{
    /// <summary>
    /// The keys of the BIM tree's texts in the language resources.
    /// </summary>
    public static class GlobalConstants
    {
        public const string menuItemSelectColumn = "menuItemSelectColumn";

        public const string menuItemChangeValue = "menuItemChangeValue";
    }
}
