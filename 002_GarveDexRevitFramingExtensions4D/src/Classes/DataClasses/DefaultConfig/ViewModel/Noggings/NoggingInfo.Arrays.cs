namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;

public partial class NoggingInfo
{
    /// <summary>The two arrays that place the noggings.</summary>
    public ArrayNoggings Array1 { get; set; } = new ArrayNoggings();

    public ArrayNoggings Array2 { get; set; } = new ArrayNoggings();
}
