/*
 * WPF weak-event manager that relays TranslationManager.LanguageChanged to listeners without the
 * source holding strong references to them. WPF calls StartListening when the first listener
 * attaches to a source and StopListening when none remain; each raise reaches OnLanguageChanged,
 * which hands it to DeliverEvent.
 */
using System;
using System.Windows;

namespace GarveDex.Revit.FramingExtensions4D.Translation
{
    public class LanguageChangedEventManager : WeakEventManager
    {
        public static void AddListener(TranslationManager source, IWeakEventListener listener)
        {
            CurrentManager.ProtectedAddListener(source, listener);
        }

        public static void RemoveListener(TranslationManager source, IWeakEventListener listener)
        {
            CurrentManager.ProtectedRemoveListener(source, listener);
        }

        private void OnLanguageChanged(object sender, EventArgs e)
        {
            DeliverEvent(sender, e);
        }

        /// <summary>
        /// The cast assumes the source is a TranslationManager, which the typed AddListener
        /// ensures.
        /// </summary>
        protected override void StartListening(object source)
        {
            ((TranslationManager)source).LanguageChanged += new EventHandler(OnLanguageChanged);
        }

        protected override void StopListening(object source)
        {
            ((TranslationManager)source).LanguageChanged -= new EventHandler(OnLanguageChanged);
        }

        /// <summary>
        /// Looks up the registered instance for this manager type and creates and registers one on
        /// first use, so later calls share it.
        /// </summary>
        private static LanguageChangedEventManager CurrentManager
        {
            get
            {
                var managerType = typeof(LanguageChangedEventManager);
                var manager = (LanguageChangedEventManager)GetCurrentManager(managerType);

                // at first use, create and register a new manager
                if (manager == null)
                {
                    manager = new LanguageChangedEventManager();
                    SetCurrentManager(managerType, manager);
                }

                return manager;
            }
        }
    }
}
