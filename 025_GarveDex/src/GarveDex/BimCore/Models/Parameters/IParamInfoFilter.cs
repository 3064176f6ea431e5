using Autodesk.Revit.DB;
using GarveDex.Common.Filtering.Interfaces;

namespace GarveDex.BimCore.Models.Parameters
{
    /// <summary>
    /// A parameter offered as a filter of elements by its value.
    /// </summary>
    public interface IParamInfoFilter : IParamInfo, IFilterBy<Element, Parameter, object>
    {
    }
}
