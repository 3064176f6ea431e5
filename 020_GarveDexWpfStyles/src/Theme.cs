namespace GarveDex.Wpf.Styles
{
    /// <summary>
    /// The theme in use, and its resources for code that picks a brush or margin itself.
    /// </summary>
    public static class Theme
    {
        private static readonly AvailableThemeResources Available = new AvailableThemeResources();

        public static ThemeType CurrentTheme { get; set; } = ThemeType.Light;

        internal static IThemeResources Current => Available.ThemesResources[CurrentTheme];

        internal static IThemeResources Common => Available.CommonResources;

        /// <summary>
        /// The resource of the current theme with the key's name, else the common one; null when neither has it.
        /// </summary>
        public static object GetResource(ThemeResourceKey key)
        {
            string name = key.ToString();
            return Current.Resources.Contains(name) ? Current.Resources[name] : Common.Resources[name];
        }
    }
}
