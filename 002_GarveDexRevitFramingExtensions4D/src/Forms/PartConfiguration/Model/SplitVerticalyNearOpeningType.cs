/*
 * Where a vertical split is placed near an opening: nowhere, on the opening side, or at the
 * nearest stud or king.
 */
using GarveDex.Wpf.Extensions.Attributes;

namespace GarveDex.Revit.FramingExtensions4D.Forms.PartConfiguration.Model
{
    public enum SplitVerticalyNearOpeningType
    {
        [LocalizationKey("globalCaptionNone", "None")]
        None,

        [LocalizationKey("globalCaptionVerticalSplitOnOpeningSide", "Opening Side")]
        OnOpeningSide,

        [LocalizationKey("globalCaptionVerticalSplitOnOpeningNearestStud", "Nearest Stud")]
        OnNearestStud,

        /// <summary>
        /// Invalid has no caption and sits between the other members, so OnNearestKing takes value
        /// 4.
        /// </summary>
        Invalid,

        [LocalizationKey("globalCaptionVerticalSplitOnOpeningNearestKing", "Nearest King")]
        OnNearestKing
    }
}
