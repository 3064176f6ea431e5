using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using GarveDex.Geometry;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Base;

namespace GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Measure
{
    /// <summary>
    /// The faces of a sloped structural framing, measured along its location line and across it (its depth in the
    /// view) rather than along the view's directions.
    /// </summary>
    public class FaceSystemMeasureWithInvisibleLinesForSloped : FaceMeasureBase
    {
        private readonly XYZ _locationDirection;

        public FaceSystemMeasureWithInvisibleLinesForSloped(Element element, IEnumerable<FaceAndTransfom> faces, XYZ locationDirection, XYZ depthDirection, View view)
            : base(faces, locationDirection, depthDirection, view)
        {
            Element = element;
            _locationDirection = locationDirection;
        }

        public Element Element { get; }

        /// <summary>The end face the framing's total length starts at: a planar face across its location line through its first point; null where there is none.</summary>
        public Reference GetStartReferenceOfTotalLengthDimension()
        {
            XYZ start = Left;
            return start == null ? null : Faces
                .Where(f => f.Face is PlanarFace)
                .Select(f => new { f.Face, Transform = f.T ?? Transform.Identity, Planar = (PlanarFace)f.Face })
                .Where(f => f.Transform.OfVector(f.Planar.FaceNormal).IsVectorsEqualAnySide(_locationDirection)
                            && System.Math.Abs((start - f.Transform.OfPoint(f.Planar.Origin)).DotProduct(_locationDirection)) < 1e-6)
                .Select(f => f.Face.Reference)
                .FirstOrDefault(r => r != null);
        }
    }
}
