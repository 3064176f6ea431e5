using Autodesk.Revit.DB;

namespace GarveDex.Geometry
{
    public static partial class ProjectionUtils
    {
        /// <summary>
        /// The point projected on the face; null where its projection falls outside the face.
        /// </summary>
        public static XYZ GetPointProjected(Face face, XYZ point)
        {
            return face?.Project(point)?.XYZPoint;
        }
    }
}
