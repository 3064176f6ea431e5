using System.Globalization;
using System.Threading;

namespace Ac.Mui.Utils
{
    /// <summary>
    /// Keeps the culture the thread had before the language was first chosen, so that it can be set back.
    /// </summary>
    public static class Culture
    {
        private static CultureInfo _originalCulture;
        private static CultureInfo _originalUICulture;

        internal static void SetCurrentUICulture(CultureInfo culture)
        {
            KeepOriginal();
            Thread.CurrentThread.CurrentUICulture = culture;
        }

        public static void ResetCurrentCultureToOriginal()
        {
            KeepOriginal();
            Thread.CurrentThread.CurrentCulture = _originalCulture;
            Thread.CurrentThread.CurrentUICulture = _originalUICulture;
        }

        private static void KeepOriginal()
        {
            if (_originalCulture == null)
            {
                _originalCulture = Thread.CurrentThread.CurrentCulture;
                _originalUICulture = Thread.CurrentThread.CurrentUICulture;
            }
        }
    }
}
