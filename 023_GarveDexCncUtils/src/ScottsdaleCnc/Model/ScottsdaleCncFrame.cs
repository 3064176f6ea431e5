using System.Collections.Generic;
using System.Linq;
using GarveDex.CncUtils.OrcaCnc.Model;
using GarveDex.GeometryAnalyzer.ValueObjects;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing;
using Autodesk.Revit.DB;

namespace GarveDex.CncUtils.ScottsdaleCnc.Model
{
    /// <summary>
    /// A frame's points in the coordinates of its CNC file: in the plane of the frame as it is seen, X left to right
    /// and Y bottom to top, from the frame's bottom-left corner.
    /// </summary>
    public class ScottsdaleCncFrame : IScottsdaleCncFrame
    {
        private readonly Transform _toFrame;

        public ScottsdaleCncFrame(Document doc, TotalFrame frame, WallFramingManager frameManager)
            : this(frameManager.FrameHost.Fv, new[] { frameManager.FrameHost.DirectFrameHost.get_BoundingBox(null) })
        {
        }

        protected ScottsdaleCncFrame(FrameVectorBase vectors, IEnumerable<BoundingBoxXYZ> boxes)
        {
            var toWorld = vectors.ToTransform();
            var corners = boxes.Where(b => b != null).SelectMany(b => Enumerable.Range(0, 8).Select(i =>
                new XYZ((i & 1) == 0 ? b.Min.X : b.Max.X, (i & 2) == 0 ? b.Min.Y : b.Max.Y, (i & 4) == 0 ? b.Min.Z : b.Max.Z))).ToList();
            toWorld.Origin = vectors.LeftToRight * corners.Min(p => p.DotProduct(vectors.LeftToRight)) +
                             vectors.BottomToTop * corners.Min(p => p.DotProduct(vectors.BottomToTop)) +
                             vectors.Normal * corners.Min(p => p.DotProduct(vectors.Normal));
            _toFrame = toWorld.Inverse;
        }

        public BeamModel PrepareBeamModelCoordinates(BeamModel beamModel)
        {
            return new BeamModel(ApplyTransformToXY(beamModel.BottomLeft), ApplyTransformToXY(beamModel.TopLeft),
                ApplyTransformToXY(beamModel.BottomRight), ApplyTransformToXY(beamModel.TopRight));
        }

        public XYZ ApplyTransformToXY(XYZ p)
        {
            var inFrame = _toFrame.OfPoint(p);
            return new XYZ(inFrame.X, inFrame.Y, 0);
        }

        /// <summary>
        /// The member's part in a truss; members of a wall frame are neither webs nor chords.
        /// </summary>
        public virtual string GetWebChord(Element beam)
        {
            return string.Empty;
        }
    }
}
