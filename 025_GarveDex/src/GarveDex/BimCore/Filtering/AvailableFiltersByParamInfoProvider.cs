using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using GarveDex.BimCore.Models.Parameters;
using GarveDex.Common.Filtering.Interfaces;
using GarveDex.Common.ValueProviders.Interfaces;
using GarveDex.ElementExtentions;

namespace GarveDex.BimCore.Filtering
{
    /// <summary>
    /// The filters that the parameters offer: elements by the value of each parameter.
    /// </summary>
    public class AvailableFiltersByParamInfoProvider : IValueProvider<IEnumerable<IParamInfo>, IEnumerable<IFilterBy<Element, Parameter, object>>>
    {
        public AvailableFiltersByParamInfoProvider(DocumentContainer docH)
        {
        }

        public IEnumerable<IFilterBy<Element, Parameter, object>> Provide(IEnumerable<IParamInfo> parameters) =>
            parameters.OfType<IParamInfoFilter>();
    }
}
