using Autodesk.Revit.DB;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.FramingServices;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Profile
{
    /// <summary>
    /// A plane of a frame (its datum, or a split plane), with the frame's left to right direction.
    /// </summary>
    public class FrameDatumPlane
    {
        public FrameDatumPlane(FramingHost frameHost, Plane framePlane)
        {
            FrameHost = frameHost;
            FramePlane = framePlane;
        }

        public FramingHost FrameHost { get; }

        public Plane FramePlane { get; }

        public XYZ LeftToRight => FrameHost?.Fv?.LeftToRight;

        /// <summary>
        /// The curve moved along the plane's normal until its start lies on the plane.
        /// </summary>
        public Curve PushCurveOnPlane(Curve curve)
        {
            var distance = (curve.GetEndPoint(0) - FramePlane.Origin).DotProduct(FramePlane.Normal);
            return curve.CreateTransformed(Transform.CreateTranslation(FramePlane.Normal.Multiply(-distance)));
        }

        /// <summary>
        /// The curve moved by <paramref name="offset"/> along <paramref name="pushVector"/> and then onto the plane.
        /// </summary>
        public Curve GetCurvePushedAlongsideCurve(Curve curve, XYZ pushVector, double offset)
        {
            var pushed = curve.CreateTransformed(Transform.CreateTranslation(pushVector.Normalize().Multiply(offset)));
            return PushCurveOnPlane(pushed);
        }
    }
}
