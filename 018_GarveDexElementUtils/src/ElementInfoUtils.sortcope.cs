using Autodesk.Revit.DB;

namespace GarveDex.ElementUtils
{
    public static partial class ElementInfoUtils
    {
        /// <summary>
        /// The instances that cope the instance.
        /// </summary>
        public static ElementSet GetCopings(FamilyInstance instance)
        {
            var copings = new ElementSet();
            foreach (var id in instance.GetCopingIds())
                copings.Insert(instance.Document.GetElement(id));
            return copings;
        }

        /// <summary>
        /// "Family: Type" of the element's type.
        /// </summary>
        public static string GetFamilyAndTypeName(this Element element)
        {
            var type = element.Document.GetElement(element.GetTypeId()) as ElementType;
            return type == null ? element.Name : type.FamilyName + ": " + type.Name;
        }
    }
}
