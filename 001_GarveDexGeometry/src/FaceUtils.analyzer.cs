using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace GarveDex.Geometry
{
    public static partial class FaceUtils
    {
        /// <summary>
        /// The faces of the element's solids read with the options, each with the transform of the instance it
        /// comes from; curved faces too when complexFaces, else only flat ones.
        /// </summary>
        public static IList<FaceAndTransfom> GetFacesAll(Element element, Options opt, bool complexFaces)
        {
            return SolidUtilities.GetSolidsAndTransforms(element, opt)
                .SelectMany(s => s.Solid.Faces.Cast<Face>().Where(f => complexFaces || f is PlanarFace).Select(f => new FaceAndTransfom(f, s.T)))
                .ToList();
        }
    }
}
