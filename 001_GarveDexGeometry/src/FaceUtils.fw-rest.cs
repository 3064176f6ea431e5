using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace GarveDex.Geometry
{
    public static partial class FaceUtils
    {
        /// <summary>
        /// The faces of the element's solids (curved ones too when complexFaces), with the transform that places
        /// the first of them in the model (identity for the element's own geometry).
        /// </summary>
        public static List<Face> GetFacesAll(Element element, out Transform transform, bool complexFaces = true, bool computeReferences = false)
        {
            var solids = SolidUtilities.GetSolidsAndTransforms(element, new Options { ComputeReferences = computeReferences });
            transform = solids.FirstOrDefault()?.T ?? Transform.Identity;
            return solids.SelectMany(s => s.Solid.Faces.Cast<Face>()).Where(f => complexFaces || f is PlanarFace).ToList();
        }
    }
}
