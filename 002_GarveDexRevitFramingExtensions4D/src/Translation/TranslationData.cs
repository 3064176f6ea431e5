using GarveDex.Revit.FramingExtensions4D.Translation;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Threading;

namespace GarveDex.Revit.FramingExtensions4D.Translation
{
    /// <summary>
    /// Instant translation helper
    /// </summary>
    public class TranslationData : IWeakEventListener, INotifyPropertyChanged
    {
        /// <summary>
        /// Subscribing through the weak manager means the language event alone does not keep this
        /// object alive.
        /// </summary>
        public TranslationData(string key)
        {
            _key = key;
            _dispatcher = Dispatcher.CurrentDispatcher;
            LanguageChangedEventManager.AddListener(TranslationManager.Instance, this);
        }

        /// <summary>
        /// Finalizer
        /// </summary>
        ~TranslationData()
        {
            // Runs on the finalizer thread once the object is collectable; it unregisters on the
            // dispatcher thread that subscribed, from the same TranslationManager.Instance.
            _dispatcher.BeginInvoke(new Action(() =>
                LanguageChangedEventManager.RemoveListener(TranslationManager.Instance, this)));
        }

        /// <summary>
        /// Binding source
        /// </summary>
        public object Value
        {
            get
            {
                // Translated on every read with no caching, so a re-read after a language change
                // returns the new text.
                return TranslationManager.Instance.Translate(_key);
            }
        }

        /// <summary>
        /// Receive events from the centralized event manager
        /// </summary>
        /// <param name="managerType"></param>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// <returns></returns>
        public bool ReceiveWeakEvent(Type managerType, object sender, EventArgs e)
        {
            // Handle event
            if (managerType == typeof(LanguageChangedEventManager))
            {
                // Only events from LanguageChangedEventManager are handled; returning false for
                // any other manager reports the event as unhandled.
                OnLanguageChanged(sender, e);
                return true;
            }

            // Event not handled
            return false;
        }

        /// <summary>
        /// Event handler for granual events
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnLanguageChanged(object sender, EventArgs e)
        {
            if (PropertyChanged != null)
            {
                // Raising for "Value" makes bindings read Value again, which translates anew.
                PropertyChanged(this, new PropertyChangedEventArgs("Value"));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        private string _key;
        private readonly Dispatcher _dispatcher;
    }
}
