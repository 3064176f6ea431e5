/*
 * Lists the parts a detail view name can be built from: host mark, assembly name, assembly mark
 * and view name. Each has a localization key and a fallback caption, and the implicit values run 0
 * to 3 in this order.
 */
using GarveDex.Wpf.Extensions.Attributes;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Views.MakeshiftAssembly.Model
{
    public enum DetailViewNameParameterItemType
    {

        [LocalizationKey("globalCaptionHostMark", "Host Mark")]
        HostMark,

        [LocalizationKey("globalCaptionAssemblyName", "Assembly Name")]
        AssemblyName,

        [LocalizationKey("globalCaptionAssemblyMark", "Assembly Mark")]
        AssemblyMark,

        [LocalizationKey("globalCaptionViewName", "View Name")]
        ViewName
    }
}
