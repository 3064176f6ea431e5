using System.Linq;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;

namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Details
{
    public static class FrameDetailsConfigurationUtils
    {
        /// <summary>
        /// Whether the project (the document the framing works in) holds every type that the tabs of the details
        /// configuration name.
        /// </summary>
        public static bool IsAllTypesValid(FrameDetailsConfiguration config, BeamTypesCahce globalDetails)
        {
            var doc = GLOBAL_SETTINGS.DocumentStatic;
            return new[] { config.DetailsOnPlates, config.HolesOnPlates, config.DetailsOnStud, config.AdditionalDetails }
                .SelectMany(x => x.AdditionalTabs.Prepend(x))
                .All(x => string.IsNullOrEmpty(x.TypeName) || x.GetDefaultSymbol(doc, x.Width) != null);
        }
    }
}
