using Autodesk.Revit.DB;
using GarveDex.Revit.FramingExtensions4D.Frame.Layers;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Profile
{
    /// <summary>
    /// The profile of a framing host in one of its layers: the layer it was asked for and the plane the profile lies in.
    /// </summary>
    public class HostObjectProfileInLayer
    {
        public HostObjectLayerForConfig NeededLayer { get; set; }

        public Plane ProfilePlane { get; set; }
    }
}
