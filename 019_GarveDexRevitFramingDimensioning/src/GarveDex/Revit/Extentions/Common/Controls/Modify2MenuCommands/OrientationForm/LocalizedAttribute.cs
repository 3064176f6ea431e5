using System;
using GarveDex.Wpf.Extensions.Attributes;

namespace GarveDex.Revit.Extentions.Common.Controls.Modify2MenuCommands.OrientationForm
{
    /// <summary>
    /// The language resource key of an enum value's caption and the caption to show when no resource holds it: a
    /// localization key under the name these enums use.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class LocalizedAttribute : LocalizationKeyAttribute
    {
        public LocalizedAttribute(string key, string defaultValue) : base(key, defaultValue)
        {
        }
    }
}
