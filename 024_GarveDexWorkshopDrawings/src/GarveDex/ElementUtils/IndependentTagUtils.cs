using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace GarveDex.ElementUtils
{
    public static partial class IndependentTagUtils
    {
        public static IndependentTag CreateTag(Document doc, View view, Element element, bool addLeader, TagMode tagMode, TagOrientation tagOrientation, XYZ point)
        {
            return IndependentTag.Create(doc, view.Id, new Reference(element), addLeader, tagMode, tagOrientation, point);
        }

        /// <summary>
        /// The tag type with the unique id, else the first one of the name; found types are kept in the cache by
        /// their unique id.
        /// </summary>
        public static FamilySymbol FindTagFamilySymbol(Dictionary<string, FamilySymbol> cache, Document doc, string uniqueId, string name)
        {
            if (uniqueId != null && cache.TryGetValue(uniqueId, out var cached))
            {
                return cached;
            }

            var symbols = new FilteredElementCollector(doc).OfClass(typeof(FamilySymbol)).Cast<FamilySymbol>().ToList();
            var symbol = symbols.FirstOrDefault(s => s.UniqueId == uniqueId) ?? symbols.FirstOrDefault(s => s.Name == name);
            if (symbol != null && uniqueId != null)
            {
                cache[uniqueId] = symbol;
            }

            return symbol;
        }
    }
}
