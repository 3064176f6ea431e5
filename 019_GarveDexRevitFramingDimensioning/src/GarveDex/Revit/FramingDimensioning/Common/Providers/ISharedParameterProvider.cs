/*
 * Supplies parameters with their categories, either all of them or only those whose long category
 * value passes the given predicate.
 */
using System;
using System.Collections.Generic;
using GarveDex.Revit.FramingDimensioning.Common.Model.DTOs;

namespace GarveDex.Revit.FramingDimensioning.Common.Providers
{
    public interface ISharedParameterProvider
    {
        IEnumerable<ParameterWithCategories> Provide();

        IEnumerable<ParameterWithCategories> Provide(Func<long,bool> categoryAllower);
    }
}
