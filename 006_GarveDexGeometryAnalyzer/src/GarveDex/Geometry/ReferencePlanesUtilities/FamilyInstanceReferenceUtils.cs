using System.Linq;
using Autodesk.Revit.DB;

namespace GarveDex.Geometry.ReferencePlanesUtilities
{
    public static class FamilyInstanceReferenceUtils
    {
        /// <summary>
        /// The first reference of the family's planes of the type; null when the family has none.
        /// </summary>
        public static Reference GetReferenceFromInstanceByType(this FamilyInstance instance, FamilyInstanceReferenceType referenceType)
        {
            return instance?.GetReferences(referenceType).FirstOrDefault();
        }
    }
}
