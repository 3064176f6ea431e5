using Autodesk.Revit.DB;

namespace GarveDex.ElementUtils
{
    public static partial class HostObjectUtilities
    {
        /// <summary>
        /// The type of the wall, floor, ceiling or roof.
        /// </summary>
        public static HostObjAttributes GetHostObjectType(HostObject hostObject)
        {
            return ElementInfoUtils.GetObjectTypeAsElement(hostObject, null) as HostObjAttributes;
        }
    }
}
