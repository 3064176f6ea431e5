using System;

namespace GarveDex.Revit.Extentions.Common.Controls.Modify2MenuCommands.OrientationForm
{
    /// <summary>
    /// The second caption of an enum value (its resource key and the text shown where no resource holds it),
    /// beside the localization key of its first caption.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class LocalizedAttributeSecondary : Attribute
    {
        public LocalizedAttributeSecondary(string key, string defaultValue)
        {
            Key = key;
            DefaultValue = defaultValue;
        }

        public string Key { get; }

        public string DefaultValue { get; }
    }
}
