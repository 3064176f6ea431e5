/*
 * Mutable data holder that groups one Revit category with its elements, candidate parameters, type
 * filters and the provider used to pick the mark parameter; it has no logic, so keeping these
 * fields consistent is left to callers.
 */
using GarveDex.BimCore.Models.BimElement;
using GarveDex.BimCore.Models.Parameters;
using GarveDex.Common.Filtering.Interfaces;
using GarveDex.CommonControls.UI.GetValueViews;
using Autodesk.Revit.DB;
using System.Collections.Generic;

namespace GarveDex.Revit.FramingExtensions4D.SortMark.BuisnessLogic
{
    public class CategoryElementsAndParameters
    {
        public IParamInfo MarkParameter { get; set; }
        public Category Cat { get; set; }
        /// <summary>
        /// INVALID stays here until a built-in category is assigned.
        /// </summary>
        public BuiltInCategory Bic { get; set; } = BuiltInCategory.INVALID;
        public IEnumerable<IBimElement> Elements { get; set; }
        public List<IParamInfo> Parameters { get; set; }
        public List<IFilterBy<Element, Parameter, object>> AvailableTypeFilters { get; set; }
        public bool OnlySelection { get; set; }
        public List<IBimElement> DistinctElements { get; set; }
        public ISimpleListSelectionProvider<IParamInfo> MarkParameterProvider { get; set; }
    }
}
