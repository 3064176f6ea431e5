using System.Windows;

namespace GarveDex.Wpf.Controls.Converters;

/// <summary>
/// The resources shared by the windows: the styles and theme that the preloader puts into the application.
/// </summary>
public static class SharedResources
{
    /// <summary>
    /// The resource with the key, or null when there is none.
    /// </summary>
    public static object GetResource(string resourceKey)
    {
        return Application.Current?.TryFindResource(resourceKey);
    }
}
