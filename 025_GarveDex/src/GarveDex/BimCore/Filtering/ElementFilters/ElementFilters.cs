using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using GarveDex.Common.Filtering.Interfaces;

namespace GarveDex.BimCore.Filtering.ElementFilters
{
    /// <summary>
    /// Lets each element through once; Reset forgets the elements seen.
    /// </summary>
    public class DistinctElementFilter : IFilter<Element>
    {
        private readonly HashSet<string> _seen = new HashSet<string>();

        public bool Belongs(Element item) => item != null && _seen.Add(item.UniqueId);

        public void Reset() => _seen.Clear();
    }

    /// <summary>
    /// Lets through the elements for which the predicate holds.
    /// </summary>
    public class ElementPredicateFilter : IFilter<Element>
    {
        private readonly Func<Element, bool> _predicate;

        public ElementPredicateFilter(Func<Element, bool> predicate)
        {
            _predicate = predicate;
        }

        public bool Belongs(Element item) => _predicate(item);

        public void Reset()
        {
        }
    }
}
