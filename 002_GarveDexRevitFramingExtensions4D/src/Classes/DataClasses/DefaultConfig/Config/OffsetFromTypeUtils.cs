/*
 * Gives an offset kind's localized caption, looked up under "globalCaption" plus the member's
 * name, e.g. "globalCaptionFromLeft".
 */
using GarveDex.Revit.FramingExtensions4D.Classes.Mark;
using GarveDex.Revit.FramingExtensions4D.Classes.Utils;

namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config
{
    public static class OffsetFromTypeUtils
    {
        public static string GetCaption(this OffsetFromType offsetFrom, StudType studType) =>
            FramingLocalizationUtils.GetString("globalCaption" + offsetFrom);
    }
}
