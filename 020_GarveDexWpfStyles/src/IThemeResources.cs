/*
 * Loads theme resource dictionaries from XAML files in the GarveDex assembly: each theme class
 * passes its file name to ThemeResources, which builds the pack URI.
 */
using System.Windows;

namespace GarveDex.Wpf.Styles
{
    /// <summary>
    /// The resources (brushes, margins, styles) of a theme, looked up by their ThemeResourceKey names.
    /// </summary>
    internal interface IThemeResources
    {
        ResourceDictionary Resources { get; }
    }

    internal abstract class ThemeResources : IThemeResources
    {
        private readonly string _source;
        private ResourceDictionary _resources;

        protected ThemeResources(string source)
        {
            _source = source;
        }

        /// <summary>
        /// The dictionary is built on first access and cached, so every caller gets the same
        /// instance, and a missing file fails here rather than in the constructor.
        /// </summary>
        public ResourceDictionary Resources => _resources ??= new ResourceDictionary
        {
            Source = new System.Uri($"pack://application:,,,/GarveDex;component/Themes/{_source}", System.UriKind.Absolute)
        };
    }

    internal class CommonTheme : ThemeResources
    {
        public CommonTheme() : base("Common.xaml") { }
    }

    internal class LightTheme : ThemeResources
    {
        public LightTheme() : base("Light.xaml") { }
    }

    internal class DarkTheme : ThemeResources
    {
        public DarkTheme() : base("Dark.xaml") { }
    }
}
