using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace GarveDex.Geometry
{
    public static partial class FaceUtils
    {
        /// <summary>
        /// The faces of the element's solids (in the element's geometry coordinates).
        /// </summary>
        public static List<Face> GetFacesAll(this Element element)
        {
            return SolidUtilities.GetSolidsAndTransforms(element).SelectMany(x => x.Solid.Faces.Cast<Face>()).ToList();
        }

        /// <summary>
        /// The faces of the elements' solids, each with the transform that places it in the model.
        /// </summary>
        public static List<FaceAndTransfom> GetFacesAndTransformAll(List<Element> elements)
        {
            return elements.SelectMany(element => SolidUtilities.GetSolidsAndTransforms(element)
                    .SelectMany(x => x.Solid.Faces.Cast<Face>().Select(f => new FaceAndTransfom(f, x.T) { Element = element })))
                .ToList();
        }

        /// <summary>
        /// The faces that the point (in model coordinates) lies on.
        /// </summary>
        public static List<FaceAndTransfom> GetFacesOnPoint(List<FaceAndTransfom> faces, XYZ point, double tolerance)
        {
            return faces.Where(f => PointUtils.IsPointOnFace(f.Face, f.T == null ? point : f.T.Inverse.OfPoint(point), tolerance)).ToList();
        }
    }
}
