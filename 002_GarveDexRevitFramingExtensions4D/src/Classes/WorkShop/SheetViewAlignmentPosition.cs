/*
 * Top alignment positions for a view on a sheet, captioned through the Localized attribute rather
 * than LocalizationKey; the values run 0 to 2 in order.
 */
using GarveDex.Revit.Extentions.Common.Controls.Modify2MenuCommands.OrientationForm;

namespace GarveDex.Revit.FramingExtensions4D.Classes.WorkShop
{
    public enum SheetViewAlignmentPosition
    {
        [Localized("globalCaptionTopLeft", "Top Left")]
        TopLeft,
        [Localized("globalCaptionTopCenter", "Top Center")]
        TopCenter,
        [Localized("globalCaptionTopRight", "Top Right")]
        TopRight,
    }
}
