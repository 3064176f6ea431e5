using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel;

namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
    /// <summary>
    /// The settings of a frame's layout that every framing configuration has: the tool's settings and the types it
    /// may use.
    /// </summary>
    public class CommonFrameInfo
    {
        public ToolSettings ToolsSettings { get; set; } = new ToolSettings();

        public TypesFilter Filter { get; set; }
    }
}
