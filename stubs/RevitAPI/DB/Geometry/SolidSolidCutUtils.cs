// Stand-in for the Revit API (RevitAPI.dll), written from this project's calls; not Autodesk's code.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    /// <summary>Cuts of one element's solid by another's. The stand-in records the cuts in the document; it shapes no geometry.</summary>
    public static class SolidSolidCutUtils
    {
        /// <summary>Stand-in: family instances take part in solid cuts.</summary>
        public static bool IsAllowedForSolidCut(Element element) => element is FamilyInstance;

        public static bool CanElementCutElement(Element cuttingElement, Element cutElement, out CutFailureReason reason)
        {
            reason = cuttingElement.Id == cutElement.Id ? CutFailureReason.SameElement
                : !IsAllowedForSolidCut(cuttingElement) || !IsAllowedForSolidCut(cutElement) ? CutFailureReason.NotSolidCuttable
                : cuttingElement.Document.SolidCuts.Contains((cutElement, cuttingElement)) ? CutFailureReason.CutAlreadyExists
                : cuttingElement.Document.SolidCuts.Contains((cuttingElement, cutElement)) ? CutFailureReason.OppositeCutExists
                : CutFailureReason.None;
            return reason == CutFailureReason.None;
        }

        public static void AddCutBetweenSolids(Document document, Element solidToBeCut, Element cuttingSolid) =>
            AddCutBetweenSolids(document, solidToBeCut, cuttingSolid, false);

        public static void AddCutBetweenSolids(Document document, Element solidToBeCut, Element cuttingSolid, bool splitFacesOfCuttingSolid)
        {
            if (!CanElementCutElement(cuttingSolid, solidToBeCut, out CutFailureReason reason))
                throw new ArgumentException("The element cannot cut the other: " + reason);
            var cut = (solidToBeCut, cuttingSolid);
            document.SolidCuts.Add(cut);
            solidToBeCut.Changed(() => document.SolidCuts.Remove(cut));
        }

        public static ICollection<ElementId> GetCuttingSolids(Element element) =>
            element.Document.SolidCuts.Where(c => c.Cut.Id == element.Id).Select(c => c.Cutting.Id).ToList();

        /// <summary>Removes the cut between the two elements, whichever of them cuts the other.</summary>
        public static void RemoveCutBetweenSolids(Document document, Element first, Element second)
        {
            foreach (var cut in document.SolidCuts.ToArray())
            {
                if ((cut.Cut.Id == first.Id && cut.Cutting.Id == second.Id) || (cut.Cut.Id == second.Id && cut.Cutting.Id == first.Id))
                {
                    document.SolidCuts.Remove(cut);
                    cut.Cut.Changed(() => document.SolidCuts.Add(cut));
                }
            }
        }
    }
}
