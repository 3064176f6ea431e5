/*
 * Chooses whether assembly view sheet numbers follow the wall mark or the assembly mark.
 */
using GarveDex.Wpf.Extensions.Attributes;

namespace GarveDex.Revit.FramingExtensions4D.Classes.WorkShop
{
    public enum AssemblyViewSheetNumberType
    {
        /// <summary>
        /// ByWallMark uses the plain Mark caption as its fallback text.
        /// </summary>
        [LocalizationKeyAttribute(
            "globalCaptionMark",
            "Mark")]
        ByWallMark,

        [LocalizationKeyAttribute(
            "globalCaptionByAssemblyMark",
            "by Assembly Mark")]
        ByAssemblyMark
    }
}
