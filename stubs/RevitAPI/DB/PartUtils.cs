// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public static class PartUtils
    {
        public static bool ArePartsValidForDivide(Document document, ICollection<ElementId> elementIds) =>
            elementIds.Count > 0 && elementIds.All(id => document.GetElement(id) is Part);

        public static bool ArePartsValidForMerge(Document document, ICollection<ElementId> partIds) =>
            partIds.Count > 1 && partIds.All(id => document.GetElement(id) is Part);

        /// <summary>Replaces the parts by one part of the first one's category and type, made from what they were made from; returns the maker of the merge.</summary>
        public static PartMaker CreateMergedPart(Document document, ICollection<ElementId> partIds)
        {
            var first = (Part)document.GetElement(partIds.First());
            var merged = new Part { Category = first.Category };
            merged.SetTypeId(first.GetTypeId());
            merged.SetSourceElementIds(partIds.SelectMany(id => ((Part)document.GetElement(id)).GetSourceElementIds()).Select(x => x.HostElementId).Distinct());
            document.Delete(partIds);
            document.New(merged);
            return document.New(new PartMaker());
        }

        /// <summary>
        /// Stand-in: records the division (the parts, the curves and their sketch plane) on a new PartMaker; the
        /// pieces' solids are Revit's geometry kernel's work, and no pieces are made.
        /// </summary>
        public static PartMaker DivideParts(Document document, ICollection<ElementId> elementIdsToDivide, ICollection<ElementId> intersectingReferenceIds, IList<Curve> curveArray, ElementId sketchPlaneId)
        {
            return document.New(new PartMaker
            {
                DividedElementIds = elementIdsToDivide.ToList(),
                DivisionCurves = curveArray.ToList(),
                SketchPlaneId = sketchPlaneId
            });
        }
    }
}
