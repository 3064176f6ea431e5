/*
 * Gathers the parameter infos of a set of elements, each parameter once. It walks each element
 * that has a Revit element, taking its own parameters and then those of its type. It converts them
 * with ParamInfosByCategoriesProvider.ToParamInfo, passing false for instance and true for type
 * parameters, and keys them by Uid.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using GarveDex.BimCore.Models.BimElement;
using GarveDex.BimCore.Models.Parameters;
using GarveDex.Common.ValueProviders.Interfaces;
using GarveDex.ElementExtentions;

namespace GarveDex.BimCore.Services.Parameters
{
    /// <summary>
    /// The parameters that the elements have, on them and on their types, once each (as ParamInfosByCategoriesProvider
    /// gives those of categories).
    /// </summary>
    public class ParamInfosByElementsProvider : IValueProvider<IEnumerable<IBimElement>, IEnumerable<IParamInfo>>
    {
        public ParamInfosByElementsProvider(DocumentContainer docH)
        {
        }

        public IEnumerable<IParamInfo> Provide(IEnumerable<IBimElement> items)
        {
            var result = new Dictionary<string, IParamInfo>();
            // Wrappers whose E is null are skipped.
            foreach (Element element in items.Select(x => x.E).Where(x => x != null))
            {
                // The type is null when the element has no document or its type id finds no
                // element; then only instance parameters count.
                Element type = element.Document?.GetElement(element.GetTypeId());
                var infos = element.GetOrderedParameters().Select(x => ParamInfosByCategoriesProvider.ToParamInfo(x, false))
                    .Concat(type?.GetOrderedParameters().Select(x => ParamInfosByCategoriesProvider.ToParamInfo(x, true)) ?? Enumerable.Empty<ParamInfo>());
                // Where runs lazily, after each Add, so a Uid repeated within one element is also
                // dropped and Add never meets a duplicate. The first info seen wins: an instance
                // info beats a type info with the same Uid, and earlier elements beat later ones.
                foreach (ParamInfo info in infos.Where(x => !result.ContainsKey(x.Uid)))
                {
                    result.Add(info.Uid, info);
                }
            }
            // Empty input gives an empty collection.
            return result.Values;
        }
    }
}
