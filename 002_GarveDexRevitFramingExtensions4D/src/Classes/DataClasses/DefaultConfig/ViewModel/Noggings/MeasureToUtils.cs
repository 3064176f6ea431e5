using GarveDex.Revit.FramingExtensions4D.Classes.Mark;
using GarveDex.Revit.FramingExtensions4D.Classes.Utils;

namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;

public static class MeasureToUtils
{
    /// <summary>A single vertical nogging is measured from its start, the others from their bottom.</summary>
    public static string GetCaption(MeasureTo measureTo, StudType studsType)
    {
        if (measureTo == MeasureTo.Bottom && StudTypeUtilities.IsVerticalNoggingSingle(studsType))
            return FramingLocalizationUtils.GetString("globalCaptionStart");
        return measureTo.GetDescription();
    }
}
