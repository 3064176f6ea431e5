using System;
using GarveDex.WorkshopDrawings.Resources;

namespace GarveDex.Revit.Extentions.Common.Enums
{
    public static class EnumHelper
    {
        /// <summary>
        /// The enum value's text in the current language, by its localization key.
        /// </summary>
        public static string GetLocalizationKeyDescription(this Enum value)
        {
            return value.GetMultilanguageString();
        }
    }
}
