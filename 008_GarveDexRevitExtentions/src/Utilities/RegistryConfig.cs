using Microsoft.Win32;

namespace GarveDex.Revit.Extentions.Utilities
{
    /// <summary>
    /// The last values a user gave, kept per software in the current user's registry.
    /// </summary>
    public static class RegistryConfig
    {
        private const string KeyRoot = @"Software\GarveDex\";

        public static string LoadLastValue(string software, string name, string defaultValue)
        {
            using (var key = Registry.CurrentUser.OpenSubKey(KeyRoot + software))
                return key?.GetValue(name) as string ?? defaultValue;
        }

        public static void SaveLastValue(string software, string name, string value)
        {
            using (var key = Registry.CurrentUser.CreateSubKey(KeyRoot + software))
                key.SetValue(name, value);
        }
    }
}
