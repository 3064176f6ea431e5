using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace GarveDex.ElementUtils
{
    public static partial class SubComponentsUtils
    {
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
