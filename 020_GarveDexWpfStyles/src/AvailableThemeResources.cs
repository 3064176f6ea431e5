/*
 * Bundles one shared common resource set with a lookup from each theme type to its resources,
 * filled with light and dark entries on construction.
 */
using System.Collections.Generic;

namespace GarveDex.Wpf.Styles
{
    internal class AvailableThemeResources
    {
        public IThemeResources CommonResources { get; set; }
        public Dictionary<ThemeType, IThemeResources> ThemesResources { get; set; } = [];

        public AvailableThemeResources()
        {
            CommonResources = new CommonTheme();
            // Dictionary.Add throws on a repeated key, so each theme type can be registered only
            // once.
            ThemesResources.Add(ThemeType.Light, new LightTheme());
            ThemesResources.Add(ThemeType.Dark, new DarkTheme());
        }
    }
}
