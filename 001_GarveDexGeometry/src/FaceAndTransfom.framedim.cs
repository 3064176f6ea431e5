using Autodesk.Revit.DB;

namespace GarveDex.Geometry
{
    public partial class FaceAndTransfom
    {
        /// <summary>The face's normal (at its origin in face coordinates), placed in the model by the transform.</summary>
        public XYZ GetNormal() => (T ?? Transform.Identity).OfVector(Face.ComputeNormal(UV.Zero));
    }
}
