/*
 * Gathers solids from an element into a caller-supplied list through SolidUtilities, optionally
 * descending into family-instance subcomponents. Both methods pass the same list by reference down
 * the recursion, so every level appends to one collection, which is created first when the caller
 * passes null.
 */
using System.Collections.Generic;
using GarveDex.Geometry;
using GarveDex.Geometry.SolidUtils;
using Autodesk.Revit.DB;

namespace GarveDex.ElementUtils.GeometryUtils;

public static class SolidExtensionUtils
{
    public static void GetSolidsAndTransforms(Element element, ref List<SolidAndTransform> solids, bool recursive, Options? opt = null, 
        System.Predicate<Element>? recursivePredicate = null)
    {
        // A null list is replaced, and the caller's variable receives the new list through ref.
        solids ??= new List<SolidAndTransform>();

        var newSolids = SolidUtilities.GetSolidsAndTransforms(element, opt);
        foreach (var solid in newSolids)
        {
            solids.Add(solid);
        }

        if (recursive)
        {
            //Recursevely process each subcomponent

            if (element is FamilyInstance famInstance)
            {
                var subElements = SubComponentsUtils.GetSubComponents(famInstance);
                if (subElements != null)
                {
                    foreach (var subElem in subElements)
                    {
                        // The predicate only decides which subcomponents are descended into: the
                        // top element's solids are always added, and a rejected subcomponent is
                        // skipped together with all of its own subcomponents.
                        if (recursivePredicate != null)
                        {
                            if (recursivePredicate(subElem))
                            {
                                GetSolidsAndTransforms(subElem, ref solids, recursive, opt, recursivePredicate);
                            }
                        }
                        else
                        {
                            GetSolidsAndTransforms(subElem, ref solids, recursive, opt, recursivePredicate);
                        }


                    }
                }
            }
        }
    }

    public static void GetSolids(Element element, ref List<Solid> solids, bool recursive)
    {
        solids ??= new List<Solid>();

        // Door elements are included because isToSkipDoors is false; this method takes no
        // predicate and no Options argument.
        var newSolids = SolidUtilities.GetSolids(element, isToSkipDoors: false);
        foreach (var solid in newSolids)
        {
            solids.Add(solid);
        }

        if (recursive)
        {
            //Recursevely process each subcomponent

            var subElements = SubComponentsUtils.GetSubComponents(element as FamilyInstance);
            if (subElements != null && subElements.Count > 0)
            {
                foreach (var subElem in subElements)
                {
                    GetSolids(subElem, ref solids, recursive);
                }
            }
        }
    }
}
