using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;

namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement
{
    /// <summary>
    /// What a horizontal additional element is made from: its settings (placed in rows as noggings are) and the block
    /// of frame elements that builds it.
    /// </summary>
    public class AdditionalElementCreateData
    {
        public NoggingSettings Settings { get; set; } = new NoggingSettings();

        public NoggingBlock Block { get; set; } = new NoggingBlock();
    }
}
