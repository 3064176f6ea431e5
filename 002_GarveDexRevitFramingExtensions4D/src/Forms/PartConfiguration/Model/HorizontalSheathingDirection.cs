/*
 * Direction in which horizontal sheathing is laid out: from the start, from the end, or from both
 * sides.
 */
using GarveDex.Wpf.Extensions.Attributes;

namespace GarveDex.Revit.FramingExtensions4D.Forms.PartConfiguration.Model
{
    public enum HorizontalSheathingDirection
    {
        /// <summary>
        /// FromStart reuses a caption key whose name refers to cripple spacing.
        /// </summary>
        [LocalizationKey("globalCaptionCrippleSpacingFromStart", "From Start")]
        FromStart,

        [LocalizationKey("globalCaptionOffsetFromEnd", "From End")]
        FromEnd,

        [LocalizationKey("globalCaptionFromBothSides", "From Both Sides")]
        Both
    }
}
