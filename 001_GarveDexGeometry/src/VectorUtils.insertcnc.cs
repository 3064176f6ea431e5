using Autodesk.Revit.DB;

namespace GarveDex.Geometry
{
    public static partial class VectorUtils
    {
        /// <summary>
        /// Neither level nor vertical.
        /// </summary>
        public static bool IsSlopedButNotVertical(this XYZ vector)
        {
            return vector != null && !vector.IsZeroLength() && !IsHorizontal(vector) && !IsVertical(vector);
        }
    }
}
