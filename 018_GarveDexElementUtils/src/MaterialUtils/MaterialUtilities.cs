using System.Linq;
using Autodesk.Revit.DB;

namespace GarveDex.ElementUtils.MaterialUtils
{
    public static class MaterialUtilities
    {
        /// <summary>
        /// The structural material of the instance (or of its type); where none is set, the first material that a
        /// parameter of the instance or its type names. Null when there is none.
        /// </summary>
        public static Material GetStructuralOrFirstElementMaterial(this FamilyInstance instance)
        {
            if (instance == null)
                return null;
            var doc = instance.Document;
            var type = doc?.GetElement(instance.GetTypeId());
            var structural = instance.get_Parameter(BuiltInParameter.STRUCTURAL_MATERIAL_PARAM) ?? type?.get_Parameter(BuiltInParameter.STRUCTURAL_MATERIAL_PARAM);
            if (doc?.GetElement(structural?.AsElementId()) is Material material)
                return material;
            return new[] { instance, type }.Where(e => e != null)
                .SelectMany(e => e.GetOrderedParameters())
                .Where(p => p.StorageType == StorageType.ElementId)
                .Select(p => doc.GetElement(p.AsElementId()) as Material)
                .FirstOrDefault(m => m != null);
        }
    }
}
