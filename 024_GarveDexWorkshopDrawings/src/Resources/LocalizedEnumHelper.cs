/*
 * Gets an enum value's localized text through the LocalizationKeyAttribute on its field.
 */
using Ac.Mui;
using GarveDex.Wpf.Extensions.Attributes;
using System.Linq;
using System.Runtime.CompilerServices;

namespace GarveDex.WorkshopDrawings.Resources
{
    public static class LocalizedEnumHelper
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetMultilanguageString(this object enumValue)
        {
            if (enumValue != null)
            {
                var field = enumValue.GetType().GetField(enumValue.ToString());
                if (field != null)
                {
                    var attributes = (LocalizationKeyAttribute[])field.GetCustomAttributes(typeof(LocalizationKeyAttribute), false);
                    if (attributes.Any())
                    {
                        return attributes[0].GetLocalizedString((key, defaultValue) => Localization.GetString(key, defaultValue));
                    }
                }
            }

            return string.Empty;
        }
    }
}
