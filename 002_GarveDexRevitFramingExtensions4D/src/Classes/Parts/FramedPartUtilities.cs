/*
 * Finds framed parts in a part's tree by running FramedPartSelectionFilter, built with false,
 * first on the given part and then on each part that PartUtilities.GetAllParts returns for it.
 * PartOrItsChildsHasFrame answers yes or no and stops at the first match.
 * GetFramedPartsFromPartOrItsChilds collects every match, with the given part first.
 */
using GarveDex.ElementUtils.PartUtilities;
using GarveDex.Revit.FramingExtensions4D.Classes.Selection.Filters;
using Autodesk.Revit.DB;
using System.Collections.Generic;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Parts;

public static class FramedPartUtilities
{
    public static bool PartOrItsChildsHasFrame(Part part)
    {
        FramedPartSelectionFilter framedPartSelectionFilter = new(false);
        bool hasFrame = framedPartSelectionFilter.AllowElement(part);
        // Descendants are scanned only when the part itself does not pass the filter.
        if (!hasFrame)
        {
            List<Part> allParts = PartUtilities.GetAllParts(part);
            foreach (Part pt in allParts)
            {
                hasFrame = framedPartSelectionFilter.AllowElement(pt);
                if (hasFrame)
                    return true;
            }
        }
        return hasFrame;
    }

    public static List<Part> GetFramedPartsFromPartOrItsChilds(Part part)
    {
        List<Part> framedParts = new();
        FramedPartSelectionFilter framedPartSelectionFilter = new(false);
        if (framedPartSelectionFilter.AllowElement(part))
        {
            framedParts.Add(part);
        }

        List<Part> allParts = PartUtilities.GetAllParts(part);
        foreach (Part pt in allParts)
        {
            if (framedPartSelectionFilter.AllowElement(pt))
            {

                framedParts.Add(pt);
            }
        }
        return framedParts;
    }
}
