namespace GarveDex.Utilities
{
    public static partial class TranslationUtilities
    {
        /// <summary>
        /// The text of the key in the current language; the default where no resource holds it.
        /// </summary>
        public static string GetText(string key, string defaultValue)
        {
            return Ac.Mui.Localization.GetString(key, defaultValue);
        }
    }
}
