/*
 * Pairs a name with nogging settings; Settings starts as a new NoggingInfo, Name as null.
 */
namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;

/// <summary>A named nogging configuration.</summary>
public class NoggingSettings
{
    public string Name { get; set; }

    public NoggingInfo Settings { get; set; } = new NoggingInfo();
}
