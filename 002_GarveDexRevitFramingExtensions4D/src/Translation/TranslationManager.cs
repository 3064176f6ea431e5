using System;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Providers;

namespace GarveDex.Revit.FramingExtensions4D.Translation
{
    /// <summary>
    /// The one translator that TranslationData binds to: it translates a key through its provider and tells
    /// listeners (through LanguageChangedEventManager) when the language changes.
    /// </summary>
    public class TranslationManager
    {
        private static TranslationManager _instance;

        public static TranslationManager Instance
        {
            get { return _instance ?? (_instance = new TranslationManager()); }
        }

        public event EventHandler LanguageChanged;

        public ITranslationProvider TranslationProvider { get; set; } = new FramingExtensions4DResxTranslationProvider();

        public object Translate(string key)
        {
            return TranslationProvider?.Translate(key) ?? key;
        }
    }
}
