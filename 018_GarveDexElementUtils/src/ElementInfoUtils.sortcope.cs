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
        /// "Family: Type" of the element's type, followed by the element's id where <paramref name="withId"/>.
        /// </summary>
        public static string GetFamilyAndTypeName(this Element element, bool withId = false)
        {
            var type = element.Document.GetElement(element.GetTypeId()) as ElementType;
            var name = type == null ? element.Name : type.FamilyName + ": " + type.Name;
            return withId ? name + " (" + element.Id + ")" : name;
        }
    }
}
