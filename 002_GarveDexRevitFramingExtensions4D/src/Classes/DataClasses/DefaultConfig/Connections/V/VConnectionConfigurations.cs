using System.Collections.Generic;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Connections.T;

namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Connections.V
{
    /// <summary>
    /// The configurations of the V connections: by host type where the frame's end meets another wall (outer and
    /// inner), and one each for the free ends.
    /// </summary>
    public class VConnectionConfigurations
    {
        public VConnectionConfiguration LOuter { get; set; }

        public VConnectionConfiguration LInner { get; set; }

        public RotatableConnectionBase VConnectionConfigFreeInner { get; set; }

        public RotatableConnectionBase VConnectionConfigFreeOuter { get; set; }

        public List<RotatableConnectionBase> GetAllConfigurations()
        {
            var allConfigs = LOuter.GetAllConfigurations();
            allConfigs.AddRange(LInner.GetAllConfigurations());
            allConfigs.Add(VConnectionConfigFreeInner);
            allConfigs.Add(VConnectionConfigFreeOuter);

            return allConfigs;
        }
    }
}
