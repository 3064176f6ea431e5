namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;

public static class OffsetTypeUtils
{
    public static bool IsVertical(this OffsetType type) => type == OffsetType.Vertically;

    /// <summary>OffsetType holds no horizontal measure: offsets are measured vertically or along the slope.</summary>
    public static bool IsHorizontal(this OffsetType type) => false;
}
