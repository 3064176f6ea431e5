/*
 * Loads configurations on a background task that the constructor starts, and makes readers block
 * until that task ends. Configurations waits for the task under _syncRoot, stores its result once,
 * and hands it to OnLoaded so subclasses can post-process it. Reload waits for the current task,
 * clears the stored list and starts a new load. ExecuteAfterLoading runs subclass code under the
 * same lock, after the load.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using GarveDex.Common.ValueProviders.Interfaces;
using GarveDex.Repository.Common;
using GarveDex.Repository.Repositories.Interfaces;

namespace GarveDex.Revit.FramingExtensions4D.Classes.XmlConfigurations
{
    public abstract class AsyncFileConfigurationRepository<T> : IConfigurationFilesRepositorySimple<T>
    {
        private readonly IProvider<List<DeserializedObjectFromFile<T>>> _configurationLoader;
        private readonly object _syncRoot = new object();

        private Task<List<DeserializedObjectFromFile<T>>> _loadTask;
        private IEnumerable<DeserializedObjectFromFile<T>> _configurations;
        protected AsyncFileConfigurationRepository(IProvider<List<DeserializedObjectFromFile<T>>> configurationLoader,
            bool createDirecotryIfNotExists = false)
        {
            _configurationLoader = configurationLoader ?? throw new ArgumentNullException("configurationLoader");
            // The load starts here, in the base constructor, before any subclass constructor body
            // runs.
            StartLoading();
        }

        public virtual IEnumerable<DeserializedObjectFromFile<T>> Configurations
        {
            get
            {
                EnsureLoaded();
                return _configurations ?? Enumerable.Empty<DeserializedObjectFromFile<T>>();
            }
        }

        /// <summary>
        /// Replaces the list directly; OnLoaded is not called for the new list.
        /// </summary>
        public void SetConfigurations(IEnumerable<DeserializedObjectFromFile<T>> configurations)
        {
            _configurations = configurations;
        }

        public Task<List<DeserializedObjectFromFile<T>>> LoadTask
        {
            // Before any load exists, this returns an already-completed empty task.
            get { return _loadTask ?? Task.FromResult(new List<DeserializedObjectFromFile<T>>()); }
        }

        public void Reload()
        {
            lock (_syncRoot)
            {
                // The empty continuation lets the wait finish without rethrowing when the previous
                // load failed. Holding the lock keeps readers from picking up the old task while
                // it is replaced.
                LoadTask.ContinueWith(t => { }).Wait();
                _configurations = null;
                StartLoading();
            }
        }

        protected TResult ExecuteAfterLoading<TResult>(Func<TResult> action)
        {
            lock (_syncRoot)
            {
                // GetResult rethrows the exception of a failed load, so action does not run.
                LoadTask.GetAwaiter().GetResult();
                return action();
            }
        }

        public abstract DeserializedObjectFromFile<T> GetDefaultConfig();

        protected virtual void OnLoaded(IEnumerable<DeserializedObjectFromFile<T>> configurations)
        {
        }

        private void EnsureLoaded()
        {
            if (_loadTask == null)
            {
                StartLoading();
            }

            // Fast path without the lock, once a completed load has already been stored.
            if (_configurations != null && _loadTask != null && _loadTask.Status == TaskStatus.RanToCompletion)
            {
                return;
            }
            lock (_syncRoot)
            {
                var configurations = LoadTask.GetAwaiter().GetResult();
                // The check inside the lock means only the first waiter stores the result and
                // calls OnLoaded for a given load. If the load failed, GetResult throws first and
                // nothing is stored.
                if (_configurations == null)
                {
                    _configurations = configurations ?? new List<DeserializedObjectFromFile<T>>();
                    OnLoaded(_configurations);
                }
            }
        }

        private void StartLoading()
        {
            _loadTask = Task.Run(() => _configurationLoader.Provide());
        }
    }
}
