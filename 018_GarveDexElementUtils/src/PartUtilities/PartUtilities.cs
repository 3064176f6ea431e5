using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace GarveDex.ElementUtils.PartUtilities
{
    public static partial class PartUtilities
    {
        /// <summary>
        /// A part divided off another part: one of its source elements is a part.
        /// </summary>
        public static bool IsPartSplit(Part part)
        {
            return GetSourceElements(part).Any(x => x is Part);
        }

        public static bool IsPartExcluded(Part part)
        {
            return part?.Excluded == true;
        }

        /// <summary>
        /// The element the part was made from, through the parts it was divided from (a wall, floor, ...); none for
        /// no part.
        /// </summary>
        public static Element GetPartsHost(Part part)
        {
            Element source = part;
            while (source is Part sourcePart)
            {
                source = GetSourceElements(sourcePart).FirstOrDefault();
            }
            return source;
        }

        private static IEnumerable<Element> GetSourceElements(Part part)
        {
            if (part == null)
            {
                return Enumerable.Empty<Element>();
            }
            return part.GetSourceElementIds().Select(x => part.Document.GetElement(x.HostElementId)).Where(x => x != null);
        }
    }
}
