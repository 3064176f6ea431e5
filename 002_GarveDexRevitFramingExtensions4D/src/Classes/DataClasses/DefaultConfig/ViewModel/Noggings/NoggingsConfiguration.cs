using System.Collections.Generic;

namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;

/// <summary>The rows of noggings of one kind in a frame configuration (each row gets its own tab, numbered from 1; none until rows are added).</summary>
public class NoggingsConfiguration
{
    public List<NoggingInfo> Noggings { get; set; } = new List<NoggingInfo>();
}
