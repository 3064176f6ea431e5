using GarveDex.Revit.FramingDimensioning.BusinessLogic.Providers;
using Ac.Mui;
using System.Runtime.CompilerServices;

namespace GarveDex.Revit.FramingExtensions4D.Translation
{

    /// <summary>
    /// Translate with resource file
    /// </summary>
    public class FramingExtensions4DResxTranslationProvider : ITranslationProvider
    {
        public FramingExtensions4DResxTranslationProvider()
        {
        }

        /// <summary>
        /// Translate from resource file
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public object Translate(string key)
        {
            // Whatever Localization.GetString returns for the key, including for an unknown key,
            // is passed through unchanged.
            return Localization.GetString(key);
        }
    }
}
