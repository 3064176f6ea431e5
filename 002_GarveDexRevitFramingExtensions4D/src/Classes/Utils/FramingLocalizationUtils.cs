using System.Runtime.CompilerServices;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Utils
{
    /// <summary>
    /// The texts of the framing in the current language, from the Mui resources of this assembly.
    /// </summary>
    public static class FramingLocalizationUtils
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetString(string mlCode, string defaultValue = null)
        {
            return Ac.Mui.Localization.GetString(System.Reflection.Assembly.GetExecutingAssembly(), mlCode, defaultValue, null, false, false);
        }
    }
}
