using Autodesk.Revit.DB;
using GarveDex.CompoundStructureExtensions.Classes;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.FramingServices;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Framing.Update
{
    public partial class FramingUpdater
    {
        /// <summary>
        /// The updater of the frame of the host's layer. The layer, the kind of configuration and whether the
        /// layers are framed by the current layer's profile are the frame's own (its layer info, its configuration,
        /// its tool settings), which the update reads from it.
        /// </summary>
        public FramingUpdater(Document doc, FramingHost frameHost, CompoundStructureLayerInfo layer, ConfigurationType configurationType,
            bool frameLayersByCurrentLayerProfile, TotalFrame frame) : this(frameHost, frame)
        {
        }
    }
}
