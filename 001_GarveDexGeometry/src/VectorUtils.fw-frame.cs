using Autodesk.Revit.DB;

namespace GarveDex.Geometry
{
    public static partial class VectorUtils
    {
        /// <summary>The normal of the host's frame: a wall's orientation, else up.</summary>
        public static XYZ GetHostObjectNormal(this HostObject host)
        {
            return new FrameVectors(host).Normal;
        }
    }
}
