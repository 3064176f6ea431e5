using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using GarveDex.Common.Filtering.Interfaces;

namespace GarveDex.BimCore.Filtering
{
    /// <summary>
    /// Lets an element through when one of its composite filters does.
    /// </summary>
    public class MultiCompositeElementFilter : IFilter<Element>
    {
        public List<ICompositionFilter<Element>> Filters { get; } = new List<ICompositionFilter<Element>>();

        public bool Belongs(Element item) => Filters.Any(x => x.Belongs(item));

        public void Reset() => Filters.ForEach(x => x.Reset());
    }
}
