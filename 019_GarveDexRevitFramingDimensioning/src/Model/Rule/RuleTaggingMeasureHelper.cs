/*
 * Gives a cloned rule a display name ending in a number that no similar rule uses. Names without a
 * trailing number simply get " 1" appended. Otherwise the name's stem is compared against rules of
 * the same category and group, and the trailing number is incremented until a free name is found
 * or the attempt limit runs out.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using GarveDex.Utilities;

namespace GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule
{
    public class RuleTaggingMeasureHelper
    {
        /// <summary>
        /// If another rule with the name "same as <paramref name="clonedRule"/>.Name" exists
        /// then the <paramref name="clonedRule"/>.Name will end with an right number + 1.
        /// </summary>
        /// <param name="clonedRule"></param>
        /// <param name="sameRules"></param>
        /// <param name="MaxNumberOfTabs">a time expensive operation - better not to set a bigger number</param>
        public static void FindNewRuleDisplayName(IRuleTaggingMeasure clonedRule, IEnumerable<IRuleTaggingMeasure> sameRules, int MaxNumberOfTabs)
        {
            int number;

            // A name with no trailing number and no existing "Name 1" takes the else branch, so
            // "Beam" becomes "Beam 1"; a name that already ends in a number, or whose " 1" form is
            // taken, goes through the search.
            if (clonedRule.DisplayName.EndsWithInt(out number) || sameRules.Any(x => x.DisplayName.Equals(clonedRule.DisplayName + " " + 1)))
            {
                if (!clonedRule.DisplayName.EndsWithInt(out number))
                {
                    number = 1;
                    clonedRule.DisplayName += (" " + number);
                }

                int lastNumber = number;

                // Cuts off the digits of the trailing number, so "Beam 3" gives "Beam ", whose
                // trailing space is trimmed inside the filter below.
                string namePartTillInt = clonedRule.DisplayName.Substring(0, clonedRule.DisplayName.Length - number.ToString().Length);

                // Similar names belong to rules with the same Category and GroupId whose name, cut
                // to the stem's length, equals the stem; with stem "Beam", both "Beam 2" and
                // "Beams" count, since "Beams" cut to four letters is "Beam".
                string[] similarNames = sameRules
                    .Where(x =>
                    {
                        var sameGroup = x.Category == clonedRule.Category;
                        var sameAvailableView = x.GroupId == clonedRule.GroupId;

                        if (sameGroup && sameAvailableView)
                        {
                            namePartTillInt = namePartTillInt.TrimEnd(' ');
                            int minLenght = namePartTillInt.Length;

                            if (x.DisplayName.Length < namePartTillInt.Length)
                                minLenght = x.DisplayName.Length;

                            bool isSimilar = x.DisplayName.Substring(0, minLenght).TrimEnd(' ').Equals(namePartTillInt);

                            return sameGroup && sameAvailableView && isSimilar;
                        }
                        return false;
                    })
                    .Select(x => x.DisplayName)
                    .ToArray();

                // Tries up to MaxNumberOfTabs + 1 candidates, each built from the unchanged name:
                // "Beam 1" with "Beam 2" taken tries "Beam 2" and then "Beam 3". If every
                // candidate is taken, the name stays as it was.
                for (int i = 0; i <= MaxNumberOfTabs; i++)
                {
                    if (similarNames.Length == 0)
                        break;

// ReSharper disable once AccessToModifiedClosure
                    string newDisplayName = Regex.Replace(clonedRule.DisplayName, string.Format("{0}$", number), string.Format("{0}", ++lastNumber));

                    if (!similarNames.Any(x => x.Equals((newDisplayName))))
                    {
                        clonedRule.DisplayName = newDisplayName;
                        break;
                    }
                }
            }
            else
            {
                clonedRule.DisplayName += " 1";
            }
        }
    }
}
