using Autodesk.Revit.DB;
using GarveDex.Geometry;
using GarveDex.Revit.FramingExtensions4D.Classes.Profile;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Framing
{
    public partial class WallFramingManager
    {
        /// <summary>The frame's plane: the host's face plane through the start of its location line.</summary>
        public FrameDatumPlane DatumPlane => new FrameDatumPlane(FrameHost,
            PlaneUtils.NewPlane(FrameHost.Fv.Normal, (FrameHost.DirectFrameHost?.Location as LocationCurve)?.Curve?.GetEndPoint(0) ?? XYZ.Zero));
    }
}
