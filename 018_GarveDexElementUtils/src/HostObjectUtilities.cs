using Autodesk.Revit.DB;
using System.Linq;

namespace GarveDex.ElementUtils
{
    public static class HostObjectUtilities
    {
        /// <summary>
        /// The type of the wall, floor, ceiling or roof.
        /// </summary>
        public static HostObjAttributes GetHostObjectType(this HostObject hostObject)
        {
            return ElementInfoUtils.GetObjectTypeAsElement(hostObject, null) as HostObjAttributes;
        }

        /// <summary>
        /// The thickness of the host: a wall's width, else the width of its type's layers.
        /// </summary>
        public static double GetThickness(this HostObject hostObject)
        {
            if (hostObject is Wall wall)
            {
                return wall.Width;
            }

            return GetHostObjectType(hostObject)?.GetCompoundStructure()?.GetWidth() ?? 0.0;
        }

        /// <summary>
        /// The bottom faces of a host count with its top faces where its vectors are worked out (a host whose top
        /// has more than one face may still be framed from a single bottom face); a calculation that must see only
        /// the top turns it off while it runs.
        /// </summary>
        public static bool Is_BottomFaceAllowedInVectorCalculations { get; set; } = true;

        /// <summary>
        /// The flat faces of the host's solids that look up (<paramref name="top"/>) or down.
        /// </summary>
        public static FaceArray GetTopOrBottomFaces(this HostObject host, bool top)
        {
            var faces = new FaceArray();
            foreach (var face in (host.get_Geometry(new Options())?.OfType<Solid>() ?? Enumerable.Empty<Solid>()).SelectMany(x => x.Faces.Cast<Face>()).OfType<PlanarFace>())
            {
                if (top ? face.FaceNormal.Z > 1e-9 : face.FaceNormal.Z < -1e-9)
                {
                    faces.Append(face);
                }
            }

            return faces;
        }
    }
}
