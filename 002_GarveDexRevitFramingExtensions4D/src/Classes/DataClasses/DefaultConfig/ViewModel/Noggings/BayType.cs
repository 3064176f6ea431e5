namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;

/// <summary>Which bays between the studs get noggings.</summary>
public enum BayType
{
    AllBays,
    ShortBays,
}

public static class BayTypeUtils
{
    public static bool IsShortBays(this BayType bayType) => bayType == BayType.ShortBays;
}
