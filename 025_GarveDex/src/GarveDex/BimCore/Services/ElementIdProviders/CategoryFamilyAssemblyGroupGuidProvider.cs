using Autodesk.Revit.DB;
using GarveDex.BimCore.Models.BimElement;
using GarveDex.Common.ValueProviders.Interfaces;

namespace GarveDex.BimCore.Services.ElementIdProviders
{
    /// <summary>
    /// A key that elements share when they are of one category and type and stand in one assembly and group.
    /// </summary>
    public class CategoryFamilyAssemblyGroupGuidProvider : IValueProvider<IBimElement, string>
    {
        public string Provide(IBimElement item)
        {
            Element e = item.E;
            return $"{e.Category?.Id.Value}-{e.GetTypeId()?.Value}-{e.AssemblyInstanceId?.Value}-{e.GroupId?.Value}";
        }
    }
}
