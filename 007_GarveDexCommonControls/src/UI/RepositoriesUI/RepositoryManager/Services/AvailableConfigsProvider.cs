/*
 * Supplies the configurations read from one folder as a task. Provide can first create the folder
 * on the calling thread, then runs the reader over the folder path on the thread pool, so the
 * caller can await the list without blocking.
 */
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using GarveDex.Common.ValueProviders.Interfaces;
using GarveDex.Repository.Common;
using GarveDex.Repository.Data.Factory.Interfaces;

namespace GarveDex.CommonControls.UI.RepositoriesUI.RepositoryManager.Services
{
    /// <summary>
    /// Reads, off the UI thread, the configurations that the files of a folder hold.
    /// </summary>
    public class AvailableConfigsProvider<T> : IProviderAsync<List<DeserializedObjectFromFile<T>>>
    {
        private readonly string _path;
        private readonly IFactory<List<DeserializedObjectFromFile<T>>, string> _reader;
        private readonly bool _createDirectoryIfNotExists;

        public AvailableConfigsProvider(string path, IFactory<List<DeserializedObjectFromFile<T>>, string> reader,
            bool createDirectoryIfNotExists = false)
        {
            _path = path;
            _reader = reader;
            _createDirectoryIfNotExists = createDirectoryIfNotExists;
        }

        public Task<List<DeserializedObjectFromFile<T>>> Provide()
        {
            if (_createDirectoryIfNotExists)
            {
                // This runs before the task starts and does nothing if the folder exists. An IO
                // failure here throws from Provide itself rather than through the returned task.
                Directory.CreateDirectory(_path);
            }
            // Exceptions from the reader surface when the task is awaited.
            return Task.Run(() => _reader.Construct(_path));
        }
    }
}
