using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace GarveDex.ElementUtils
{
    public static partial class SubComponentsUtils
    {
        /// <summary>
        /// The instances nested directly in the family instance; none for no instance.
        /// </summary>
        public static List<Element> GetSubComponents(FamilyInstance familyInstance)
        {
            if (familyInstance == null)
                return new List<Element>();
            return familyInstance.GetSubComponentIds().Select(familyInstance.Document.GetElement).Where(e => e != null).ToList();
        }

        /// <summary>
        /// Adds the innermost nested instances of the family instance (those with none nested in them), each once.
        /// </summary>
        public static void GetAllLowestLevelSubcomonents(FamilyInstance familyInstance, ref List<Element> subComponents)
        {
            subComponents ??= new List<Element>();
            foreach (var subComponent in GetSubComponents(familyInstance))
            {
                if (GetSubComponents(subComponent as FamilyInstance).Count > 0)
                    GetAllLowestLevelSubcomonents((FamilyInstance)subComponent, ref subComponents);
                else if (!subComponents.Any(x => x.Id == subComponent.Id))
                    subComponents.Add(subComponent);
            }
        }
    }
}
