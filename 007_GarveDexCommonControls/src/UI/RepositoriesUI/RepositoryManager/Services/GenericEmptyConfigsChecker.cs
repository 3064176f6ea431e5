using System.Collections.Generic;
using GarveDex.Common.ValueProviders.Interfaces;
using GarveDex.Repository.Common;
using GarveDex.Repository.Configuration.Interfaces;

namespace GarveDex.CommonControls.UI.RepositoriesUI.RepositoryManager.Services
{
    /// <summary>
    /// Drops what was read but is no configuration: entries without an item or without a Guid.
    /// </summary>
    public class GenericEmptyConfigsChecker<T> : IValueProvider<List<DeserializedObjectFromFile<T>>, List<DeserializedObjectFromFile<T>>>
        where T : IConfiguration
    {
        public List<DeserializedObjectFromFile<T>> Provide(List<DeserializedObjectFromFile<T>> items) =>
            items?.FindAll(x => x != null && x.Item != null && !string.IsNullOrWhiteSpace(x.Item.GUID))
            ?? new List<DeserializedObjectFromFile<T>>();
    }
}
