using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace GarveDex.ElementUtils
{
    public static class SubComponentsUtils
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

        /// <summary>
        /// Adds the lowest-level components of the element, each once: the element itself where nothing is nested in
        /// it, else its nested instances, taken down to the innermost ones where <paramref name="recursive"/> is set and
        /// <paramref name="recursivePredicate"/> (if any) passes them.
        /// </summary>
        public static void GetAllLowestLevelSubcomonents(Element element, ref List<Element> subComponents, bool recursive, Predicate<Element> recursivePredicate)
        {
            subComponents ??= new List<Element>();
            var nested = GetSubComponents(element as FamilyInstance);
            if (nested.Count == 0)
            {
                if (!subComponents.Any(x => x.Id == element.Id))
                    subComponents.Add(element);
                return;
            }
            foreach (var subComponent in nested)
            {
                if (recursive && (recursivePredicate == null || recursivePredicate(subComponent)))
                    GetAllLowestLevelSubcomonents(subComponent, ref subComponents, true, recursivePredicate);
                else if (!subComponents.Any(x => x.Id == subComponent.Id))
                    subComponents.Add(subComponent);
            }
        }

        /// <summary>
        /// The elements that are nested in no other instance.
        /// </summary>
        public static List<Element> GetSuperComponents<T>(List<T> elements) where T : Element
        {
            return elements.Where(e => (e as FamilyInstance)?.SuperComponent == null).Cast<Element>().ToList();
        }

        /// <summary>The innermost nested instances of the elements that are family instances, each once.</summary>
        public static List<Element> GetAllLowestLevelSubcomonents(List<Element> elements)
        {
            var subComponents = new List<Element>();
            foreach (Element element in elements)
            {
                if (element is FamilyInstance familyInstance)
                {
                    GetAllLowestLevelSubcomonents(familyInstance, ref subComponents);
                }
            }
            return subComponents;
        }
    }
}
