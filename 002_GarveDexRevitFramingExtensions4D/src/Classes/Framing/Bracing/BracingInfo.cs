using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Framing.Bracing
{
    /// <summary>The stored settings of a frame's bracing (or corner bracing): whether it is inserted, and its type.</summary>
    public class BracingInfo : CommonTypeInfoBase
    {
        public bool InsertBracing { get; set; }
    }
}
