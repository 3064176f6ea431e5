/*
 * Tests Revit elements for geometric intersection with ElementIntersectsElementFilter, either one
 * element against a candidate list or a single pair checked in both directions.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace GarveDex.ElementUtils.GeometryUtils;

public class ElementIntersectionUtils
{
    /// <summary>
    ///     Checks if beam is intersects with beams
    /// </summary>
    /// <param name="doc"></param>
    /// <param name="beam"></param>
    /// <param name="allBeams"></param>
    /// <returns></returns>
    public static List<FamilyInstance> GetBeamsIntersectingBem(Document doc, FamilyInstance beam,
        List<FamilyInstance> allBeams)
    {
        var beamsIntersecting = new List<FamilyInstance>();
        try
        {
            // A null beam, or any exception while building or applying the filter, leaves the
            // result as the empty list created above.
            if (beam != null)
            {
                var intersector = new ElementIntersectsElementFilter(beam);

                // The filter is built once from the given beam and reused for every candidate, and
                // FindAll keeps the candidates in list order.
                beamsIntersecting = allBeams.FindAll(x => intersector.PassesFilter(x));
            }
        } catch { }

        return beamsIntersecting;
    }

    /// <summary>
    /// intersects
    /// </summary>
    /// <param name="element1"></param>
    /// <param name="element2"></param>
    /// <returns></returns>
    public static bool CheckIfElementIntersectsElementByElementIntersectionFilter(Element element1, Element element2)
    {
        bool doesIntersect = false;
        try
        {
            // The pair is tested in both directions and either passing counts as an intersection;
            // any exception yields false.
            if (!new ElementIntersectsElementFilter(element1).PassesFilter(element2))
            {
                if (new ElementIntersectsElementFilter(element2).PassesFilter(element1))
                {
                    doesIntersect = true;
                }
            }
            else
            {
                doesIntersect = true;
            }
        }
        catch { doesIntersect = false; }
        return doesIntersect;
    }
}
