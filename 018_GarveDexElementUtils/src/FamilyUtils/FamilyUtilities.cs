using System.Collections.Generic;
using System.Linq;
using GarveDex.CollectionExtensions;
using Autodesk.Revit.DB;

namespace GarveDex.ElementUtils.FamilyUtils;

public static class FamilyUtilities
{
    /// <summary>
    /// Ottiene le Families univoche da una collection di elementi.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="elements"></param>
    /// <returns></returns>
    public static List<Family> ExtractUniqueFamilies<T>(List<T>? elements) where T : Element
    {
        var result = ExtractFamilies(elements, out _);

        var distinctFamilies = result.DistinctByExt(x => x.Id);
        return distinctFamilies.ToList();
    }

    public static List<Family> ExtractFamilies<T>(List<T>? elements, out List<Element> notBelongingToFamily)
        where T : Element
    {
        var result = new List<Family>();

        notBelongingToFamily = new List<Element>();

        if (elements != null)
        {
            foreach (var element in elements)
            {
                var guessedFamily = ExtractFamily(element);
                if (guessedFamily != null)
                {
                    result.Add(guessedFamily);
                }
                else
                {
                    notBelongingToFamily.Add(element);
                }
            }
        }

        return result;
    }

    /// <summary>
    /// Extracts <see cref="Family"/> if input elem is <see cref="FamilySymbol"/> or <see cref="Family"/>. Returns null otherwise.
    /// </summary>
    /// <param name="element"></param>
    /// <returns></returns>
    private static Family? ExtractFamily(Element? element)
    {
        Family? result = null;

        if (element != null)
        {
            result = element as Family;
            if (result == null)
            {
                if (element is FamilySymbol famSymbol) result = famSymbol.Family;
            }
        }

        return result;
    }
}
