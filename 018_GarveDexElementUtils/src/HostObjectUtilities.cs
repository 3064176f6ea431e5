using Autodesk.Revit.DB;

namespace GarveDex.ElementUtils
{
    public static partial class HostObjectUtilities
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
        public static double GetThickness(HostObject hostObject)
        {
            if (hostObject is Wall wall)
            {
                return wall.Width;
            }

            return GetHostObjectType(hostObject)?.GetCompoundStructure()?.GetWidth() ?? 0.0;
        }
    }
}
