/*
 * Rotation choices for a section view. Each captioned member has a LocalizationKey caption and a
 * secondary Localized caption that spells out the direction.
 */
using GarveDex.Revit.Extentions.Common.Controls.Modify2MenuCommands.OrientationForm;
using GarveDex.Wpf.Extensions.Attributes;

namespace GarveDex.Revit.FramingExtensions4D.Classes.WorkShop.ViewManagement.Rotate
{
    public enum ViewSectionRotation
    {
        [LocalizationKey("globalCaptionNone", "None")]
        [LocalizedAttributeSecondary("globalCaptionNone", "None")]
        None,

        [LocalizationKey("globalCaptionRotate90", "Rotate 90°")]
        [LocalizedAttributeSecondary("globalCaptionRotate90Clockwise", "+90° Clockwise")]
        Rotate90,

        /// <summary>
        /// Rotate90 pairs with +90° Clockwise, while this member pairs with -90° Counterclockwise.
        /// </summary>
        [LocalizationKey("globalCaptionRotateMinus90", "Rotate -90°")]
        [LocalizedAttributeSecondary("globalCaptionRotate90CounterClockwise", "-90° Counterclockwise")]
        Rotate90CounterClockwise,

        [LocalizationKey("globalCaptionRotate180", "Rotate 180°")]
        [LocalizedAttributeSecondary("globalCaptionRotate180Clockwise", "180° Clockwise")]
        Rotate180,

        /// <summary>
        /// Carries neither caption attribute; its implicit value is 4.
        /// </summary>
        Rotate180CounterClockwise
    }
}
