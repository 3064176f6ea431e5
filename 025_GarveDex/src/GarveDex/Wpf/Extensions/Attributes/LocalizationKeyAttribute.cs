using System;

namespace GarveDex.Wpf.Extensions.Attributes
{
    /// <summary>
    /// The language resource key of an enum value's caption, and the caption to show when no resource holds it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class LocalizationKeyAttribute : Attribute
    {
        public LocalizationKeyAttribute(string key, string defaultValue)
        {
            Key = key;
            DefaultValue = defaultValue;
        }

        public string Key { get; }

        public string DefaultValue { get; }

        /// <summary>
        /// The caption, looked up by the given function from the key and the default.
        /// </summary>
        public string GetLocalizedString(Func<string, string, string> lookup) => lookup(Key, DefaultValue);
    }
}
