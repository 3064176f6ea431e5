/*
 * Enumerates view numbers one to sixteen on an int base. Every member shares the same localization
 * key, and its fallback caption is its number as text.
 */
using GarveDex.Wpf.Extensions.Attributes;

namespace GarveDex.Revit.FramingExtensions4D.Classes.WorkShop
{
    public enum AssemblyViewViewNumberId : int
    {
        /// <summary>
        /// One has value 0, so each stored value is one less than its caption. For example, Sixteen
        /// is 15 and shows as 16.
        /// </summary>
        [LocalizationKey("xxx", "1")]
        One,

        [LocalizationKey("xxx", "2")]
        Two,

        [LocalizationKey("xxx", "3")]
        Three,

        [LocalizationKey("xxx", "4")]
        Four,

        [LocalizationKey("xxx", "5")]
        Five,

        [LocalizationKey("xxx", "6")]
        Six,

        [LocalizationKey("xxx", "7")]
        Seven,

        [LocalizationKey("xxx", "8")]
        Eight,

        [LocalizationKey("xxx", "9")]
        Nine,

        [LocalizationKey("xxx", "10")]
        Ten,

        [LocalizationKey("xxx", "11")]
        Eleven,

        [LocalizationKey("xxx", "12")]
        Twelve,

        [LocalizationKey("xxx", "13")]
        Thirteen,

        [LocalizationKey("xxx", "14")]
        Fourteen,

        [LocalizationKey("xxx", "15")]
        Fifteen,

        [LocalizationKey("xxx", "16")]
        Sixteen
    }
}
