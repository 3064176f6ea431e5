/*
 * Static, mutable holder for one ITranslationProvider, null until something assigns it.
 */
namespace GarveDex.Revit.FramingDimensioning.BusinessLogic.Providers
{
    public static class FramingDimensioningTranslationProvider
    {
        public static ITranslationProvider TranslationProvider;
    }
}
