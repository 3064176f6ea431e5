using System.Collections.Generic;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Parts
{
    /// <summary>
    /// The configuration id that the user chose for each layer number in the configuration selection prompt.
    /// </summary>
    public class LayerIndexToConfigFromPromptConfigSelect : Dictionary<int, string>
    {
    }
}
