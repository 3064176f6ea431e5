using System;
using System.Windows.Data;
using System.Windows.Markup;

namespace GarveDex.Revit.FramingExtensions4D.Translation
{

    /// <summary>
    /// XAML markup extension
    /// </summary>
    public class TranslateExtension : MarkupExtension
    {
        /// <summary>
        /// Key is also settable, so XAML can give it either as the constructor argument or as a
        /// property.
        /// </summary>
        public TranslateExtension(string key)
        {
            this._key = key;
        }

        /// <summary>
        /// String key
        /// </summary>
        [ConstructorArgument("key")]
        public string Key
        {
            get { return _key; }
            set { _key = value; }
        }

        /// <summary>
        /// Return translated value
        /// </summary>
        /// <param name="serviceProvider"></param>
        /// <returns></returns>
        public override object ProvideValue(System.IServiceProvider serviceProvider)
        {
            // Use binding to translate instantly
            Binding binding = new Binding("Value");
            // Binding to TranslationData instead of returning a string lets the target refresh on
            // a language change, because TranslationData raises PropertyChanged for Value.
            binding.Source = new TranslationData(_key);
            return binding.ProvideValue(serviceProvider);
        }

        // Instance data
        string _key;
    }
}
