using System.Configuration;

namespace GarveDex.Revit.FramingExtensions4D.Properties
{
    /// <summary>
    /// The add-in's user settings; SettingBindingExtension binds views to them two-way.
    /// </summary>
    internal sealed class Settings : ApplicationSettingsBase
    {
        public static Settings Default { get; } = (Settings)Synchronized(new Settings());
    }
}
