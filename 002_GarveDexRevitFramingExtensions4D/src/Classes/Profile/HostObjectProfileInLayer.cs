using System.Linq;
using Autodesk.Revit.DB;
using GarveDex.CompoundStructureExtensions.Classes;
using GarveDex.ElementUtils;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using GarveDex.Revit.FramingExtensions4D.Frame.Layers;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Profile
{
    /// <summary>
    /// The profile of a framing host in one of its layers: the layer it was asked for and the plane the profile lies in.
    /// The profile is the rectangle in the middle of the layer over its bottom side (BottomLine), reaching Height
    /// towards Up: for a straight wall its line at the wall's base, up to the wall's height; for a floor the side of
    /// its box at its least Y, across the box along Y.
    /// </summary>
    public class HostObjectProfileInLayer
    {
        public HostObjectLayerForConfig NeededLayer { get; set; }

        public Plane ProfilePlane { get; set; }

        public Line BottomLine { get; set; }

        public double Height { get; set; }

        public XYZ Up { get; set; }

        /// <summary>
        /// The profile of the host's layer, which is framed as a layer of the frame layer type given.
        /// </summary>
        public static HostObjectProfileInLayer Create(FramingHost frameHost, CompoundStructureLayerInfo layer, FrameLayerType frameLayerType)
        {
            var profile = new HostObjectProfileInLayer
            {
                NeededLayer = new HostObjectLayerForConfig
                {
                    LayerIndex = layer.LayerIndex,
                    LayerFunction = layer.Layer?.Function.ToString(),
                    Width = layer.Layer?.Width ?? 0,
                    FramingLayerType = frameLayerType
                }
            };
            var layers = HostObjectUtilities.GetHostObjectType(frameHost.ParentHost)?.GetCompoundStructure()?.GetLayers();
            if ((frameHost.DirectFrameHost as Wall)?.Location is LocationCurve { Curve: Line line } && layers != null)
            {
                var toExterior = HostObjectUtilities.GetThickness(frameHost.ParentHost) / 2 - layers.Take(layer.LayerIndex).Sum(x => x.Width) - profile.NeededLayer.Width / 2;
                var offset = frameHost.Fv.Normal.Multiply(toExterior);
                profile.BottomLine = Line.CreateBound(line.GetEndPoint(0) + offset, line.GetEndPoint(1) + offset);
                profile.Height = frameHost.DirectFrameHost.get_Parameter(BuiltInParameter.WALL_USER_HEIGHT_PARAM)?.AsDouble() ?? 0;
                profile.Up = XYZ.BasisZ;
            }
            else if (frameHost.DirectFrameHost is Floor floor && layers != null && floor.get_BoundingBox(null) is BoundingBoxXYZ box)
            {
                var z = box.Max.Z - layers.Take(layer.LayerIndex).Sum(x => x.Width) - profile.NeededLayer.Width / 2;
                profile.BottomLine = Line.CreateBound(new XYZ(box.Min.X, box.Min.Y, z), new XYZ(box.Max.X, box.Min.Y, z));
                profile.Height = box.Max.Y - box.Min.Y;
                profile.Up = XYZ.BasisY;
            }

            if (profile.BottomLine != null)
            {
                profile.ProfilePlane = Plane.CreateByNormalAndOrigin(profile.BottomLine.Direction.CrossProduct(profile.Up), profile.BottomLine.GetEndPoint(0));
            }

            return profile;
        }

        /// <summary>
        /// The profile has one side at each end, a bottom and a top: it is the upright rectangle of a straight host.
        /// </summary>
        public bool ValidateSingleSides()
        {
            return BottomLine != null && Height > 0;
        }
    }
}
