/*
 * Chooses whether vertical part splits run throughout or skip all openings.
 */
using GarveDex.Wpf.Extensions.Attributes;

namespace GarveDex.Revit.FramingExtensions4D.Forms.PartConfiguration.Model
{
    public enum VerticalPartSplitThroughOpeningType
    {
        [LocalizationKey("globalCaptionPlaceAll", "Throughout")]
        Throughout,

        [LocalizationKey("globalCaptionSkipOpeningsSplitPart", "Except all Openings")]
        ThroughtoutExecptOpening
    }
}
