/*
 * A XAML markup extension that returns the localized string for Key from FramingLocalizationUtils,
 * wrapped as Prefix plus text plus Postfix. Key and DefaultValue can be given through the
 * two-argument constructor or as named properties, and the ConstructorArgument attributes tie them
 * to those constructor parameters.
 */
using System;
using System.Windows.Markup;
using GarveDex.Revit.FramingExtensions4D.Classes.Utils;

namespace GarveDex.Revit.FramingExtensions4D.Forms.Converters
{
    public class TranslateExtension : MarkupExtension
    {
        private string _key;
        private string _defaultValue;

        [ConstructorArgument("defaultValue")]
        public string DefaultValue
        {
            get { return _defaultValue; }
            set { _defaultValue = value; }
        }

        private string _perfix = "";
        private string _postfix = "";

        public TranslateExtension()
        {

        }
        public TranslateExtension(string key, string defaultValue)
        {
            _key = key;
            _defaultValue = defaultValue;
        }

        [ConstructorArgument("key")]
        public string Key
        {
            get { return _key; }
            set { _key = value; }
        }

        [ConstructorArgument("prefix")]
        public string Prefix { get { return _perfix; } set { _perfix = value; } }

        [ConstructorArgument("postfix")]
        public string Postfix { get { return _postfix; } set { _postfix = value; } }

        /// <summary>
        /// Returns a plain string rather than a binding, so the text is fixed when the XAML loads.
        /// A null or empty default is passed as an empty string, and an unset prefix or postfix
        /// adds nothing because both start empty.
        /// </summary>
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            if (!(string.IsNullOrEmpty(_defaultValue)))
            { 
                return _perfix + FramingLocalizationUtils.GetString(_key, _defaultValue) + _postfix;
            }
            else
            {
                return _perfix + FramingLocalizationUtils.GetString(_key, "") + _postfix;
            }
        }
    }
}
