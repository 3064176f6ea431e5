using System;
using System.ComponentModel;
using System.Linq;
using GarveDex.Wpf.Extensions.Attributes;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Utils
{
    public static class EnumHellper
    {
        /// <summary>
        /// The caption of an enum value: its localization key's text, else its description, else its name.
        /// </summary>
        public static string GetDescription(this Enum value)
        {
            var field = value.GetType().GetField(value.ToString());
            var key = field?.GetCustomAttributes(typeof(LocalizationKeyAttribute), false).Cast<LocalizationKeyAttribute>().FirstOrDefault();
            if (key != null)
                return key.GetLocalizedString(FramingLocalizationUtils.GetString);
            var description = field?.GetCustomAttributes(typeof(DescriptionAttribute), false).Cast<DescriptionAttribute>().FirstOrDefault();
            return description?.Description ?? value.ToString();
        }
    }
}
