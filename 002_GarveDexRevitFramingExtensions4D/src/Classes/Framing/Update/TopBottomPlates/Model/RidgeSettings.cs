using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.Model
{
    /// <summary>The stored settings of the studs at the ridges of a frame's top and bottom profiles: their type.</summary>
    public class RidgeSettings : CommonTypeInfoBase
    {
        public RidgeSettings()
        {
            GroupName = "Ridge";
        }
    }
}
