using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace GarveDex.ElementUtils.PartUtilities
{
    public static class PartUtilities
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

        /// <summary>
        /// The parts that stand now made from the element (a host's layers, or a part divided or merged further):
        /// every part that it reaches through the parts it was made from, and that no other part was made from.
        /// </summary>
        public static List<Part> GetAllParts(this Element element)
        {
            var parts = new FilteredElementCollector(element.Document).OfClass(typeof(Part)).Cast<Part>().ToList();
            var sources = parts.ToDictionary(x => x.Id.IntegerValue, x => GetSourceElements(x).Select(s => s.Id.IntegerValue).ToList());
            var madeFrom = new HashSet<int>(sources.Values.SelectMany(x => x));
            return parts.Where(x => x.Id != element.Id && !madeFrom.Contains(x.Id.IntegerValue) && IsMadeFrom(x.Id.IntegerValue, element.Id.IntegerValue, sources))
                .ToList();
        }

        private static bool IsMadeFrom(int partId, int elementId, Dictionary<int, List<int>> sources)
        {
            var visited = new HashSet<int>();
            var open = new Stack<int>(new[] { partId });
            while (open.Count > 0)
            {
                var id = open.Pop();
                if (!visited.Add(id) || !sources.TryGetValue(id, out var madeOf))
                {
                    continue;
                }
                if (madeOf.Contains(elementId))
                {
                    return true;
                }
                madeOf.ForEach(open.Push);
            }
            return false;
        }

        /// <summary>
        /// The part's face that looks to <paramref name="normal"/> once taken through <paramref name="transform"/>
        /// (its outer face there), the widest of them; none where no flat face does.
        /// </summary>
        public static PlanarFace GetPartFrontFace(IList<Face> faces, Transform transform, XYZ normal)
        {
            transform ??= Transform.Identity;
            return faces.OfType<PlanarFace>()
                .Where(x => transform.OfVector(x.FaceNormal).Normalize().IsAlmostEqualTo(normal.Normalize()))
                .OrderByDescending(x => x.Area)
                .FirstOrDefault();
        }

        /// <summary>
        /// Excludes the part from the model (hide) or takes it back.
        /// </summary>
        public static void HidePart(Part part, bool hide)
        {
            part.Excluded = hide;
        }

        public static double GetPartHeight(this Part part)
        {
            return part.get_Parameter(BuiltInParameter.DPART_HEIGHT_COMPUTED)?.AsDouble() ?? 0.0;
        }

        public static double GetPartLength(this Part part)
        {
            return part.get_Parameter(BuiltInParameter.DPART_LENGTH_COMPUTED)?.AsDouble() ?? 0.0;
        }

        /// <summary>
        /// The part of the host's layer that the part was divided off, through any divisions (the part itself where
        /// it was not divided off another part).
        /// </summary>
        public static Part GetPartsMostParentPart(Part part)
        {
            var parent = part;
            while (GetSourceElements(parent).FirstOrDefault(x => x is Part) is Part source)
            {
                parent = source;
            }
            return parent;
        }
    }
}
