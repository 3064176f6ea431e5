using System.Linq;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using GarveDex.Revit.FramingExtensions4D.Forms.FramingMissingTypes;

namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Details
{
    public static class FrameDetailsConfigurationUtils
    {
        /// <summary>
        /// Whether the document holds every detail type that the configuration's tabs (and the tabs added after each)
        /// name; each type missing is logged for the missing-types report.
        /// </summary>
        public static bool IsAllTypesValid(FrameDetailsConfiguration config, BeamTypesCahce globalDetails)
        {
            var tabs = new VerticalHolesElementInfo[] { config.DetailsOnPlates, config.HolesOnPlates, config.DetailsOnStud, config.AdditionalDetails }
                .Where(x => x != null).SelectMany(x => new[] { x }.Concat(x.AdditionalTabs));
            return FramingMissingTypesErrorLoger.LogMissingTypes(config.GUID, GLOBAL_SETTINGS.DocumentStatic, tabs).Count == 0;
        }
    }
}
