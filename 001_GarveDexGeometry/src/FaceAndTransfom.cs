using Autodesk.Revit.DB;

namespace GarveDex.Geometry
{
    /// <summary>
    /// A face of an element and the transform that places it in the model (null where it is already there).
    /// </summary>
    public class FaceAndTransfom
    {
        public Face Face;
        public Transform T;
        public Element Element;

        public FaceAndTransfom(Face face, Transform t)
        {
            Face = face;
            T = t;
        }

        /// <summary>The face's normal (at its origin in face coordinates), placed in the model by the transform.</summary>
        public XYZ GetNormal() => (T ?? Transform.Identity).OfVector(Face.ComputeNormal(UV.Zero));
    }

    /// <summary>
    /// A point, in model coordinates, where a curve meets a face.
    /// </summary>
    public partial class FaceAndPoint
    {
        public FaceAndTransfom Face;
        public XYZ Point;

        public FaceAndPoint(FaceAndTransfom face, XYZ point)
        {
            Face = face;
            Point = point;
        }
    }
}
