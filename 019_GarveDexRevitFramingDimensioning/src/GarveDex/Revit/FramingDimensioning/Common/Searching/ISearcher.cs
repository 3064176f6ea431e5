/*
 * Contract that takes a sequence of items and returns the items it finds.
 */
using System.Collections.Generic;

namespace GarveDex.Revit.FramingDimensioning.Common.Searching
{
    public interface ISearcher<T>
    {
        IEnumerable<T> Search(IEnumerable<T> items);
    }
}
