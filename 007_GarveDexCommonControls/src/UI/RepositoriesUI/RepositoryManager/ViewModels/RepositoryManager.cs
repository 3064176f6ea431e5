using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using GarveDex.Common.ValueProviders.Interfaces;
using GarveDex.CommonControls.UI.RepositoriesUI.RepositoryManager.Events;
using GarveDex.CommonControls.UI.RepositoriesUI.RepositoryManager.Services;
using GarveDex.Repository.Common;
using GarveDex.Repository.Configuration.Interfaces;
using GarveDex.Repository.Data.Factory.Interfaces;
using GarveDex.Repository.Repositories.Interfaces;
using GarveDex.Wpf.Extensions.Base;
using Prism.Events;

namespace GarveDex.CommonControls.UI.RepositoriesUI.RepositoryManager.ViewModels
{
    /// <summary>
    /// The configurations of one folder behind a configuration window: which are there, which is current, and saving,
    /// saving as and renaming them. The window that edits the current configuration hears RepositoryChangedEvent and
    /// answers the Save/SaveAs/Rename invoked events with the configuration as edited.
    /// </summary>
    public class RepositoryManager<T> : BindableBase where T : class, IConfiguration
    {
        /// <summary>
        /// The Guid of a placeholder configuration that is offered but is not saved as it is.
        /// </summary>
        public const string NonSavableConfigurationGuid = "00000000-0000-0000-0000-000000000001";

        private readonly string _path;
        private readonly CurrentRepositoryProvider<T> _currentProvider;
        private readonly IProviderAsync<List<DeserializedObjectFromFile<T>>> _availableProvider;
        private readonly IValueProvider<List<DeserializedObjectFromFile<T>>, List<DeserializedObjectFromFile<T>>> _loadedConfigsFilter;
        private readonly IFactory<List<T>> _defaultFactory;
        private readonly IDirectoryRepository<T> _directory;
        private readonly IFactory<List<DeserializedObjectFromFile<T>>, string> _reader;
        private readonly IEventAggregator _eventAggregator;
        private readonly bool _useEventForSaving;
        private List<DeserializedObjectFromFile<T>> _availableConfigurations = new List<DeserializedObjectFromFile<T>>();
        private DeserializedObjectFromFile<T> _currentConfig;
        private string _newName;
        private object _saveButtonVisibility;

        public RepositoryManager(string path, CurrentRepositoryProvider<T> currentProvider,
            IProviderAsync<List<DeserializedObjectFromFile<T>>> availableProvider,
            IValueProvider<List<DeserializedObjectFromFile<T>>, List<DeserializedObjectFromFile<T>>> loadedConfigsFilter,
            IFactory<List<T>> defaultFactory, IDirectoryRepository<T> directory,
            IFactory<List<DeserializedObjectFromFile<T>>, string> reader, IEventAggregator eventAggregator,
            bool useEventForSaving = true)
        {
            _path = path;
            _currentProvider = currentProvider;
            _availableProvider = availableProvider;
            _loadedConfigsFilter = loadedConfigsFilter;
            _defaultFactory = defaultFactory;
            _directory = directory;
            _reader = reader;
            _eventAggregator = eventAggregator;
            _useEventForSaving = useEventForSaving;
            SaveCommand = new RelayCommand(ExecuteSaveCommand);
            SaveAsCommand = new RelayCommand(o => Invoke<RepositorySaveAsInvokedEvent>(SaveAs));
            RenameCommand = new RelayCommand(o => Invoke<RepositoryRenameInvokedEvent>(Rename));
        }

        public List<DeserializedObjectFromFile<T>> AvailableConfigurations
        {
            get => _availableConfigurations;
            private set => SetProperty(ref _availableConfigurations, value);
        }

        /// <summary>
        /// Setting it keeps it as the folder's current configuration and publishes RepositoryChangedEvent.
        /// </summary>
        public DeserializedObjectFromFile<T> CurrentConfig
        {
            get => _currentConfig;
            set
            {
                if (!SetProperty(ref _currentConfig, value) || value == null)
                {
                    return;
                }
                NewName = value.Item.ConfigurationName;
                if (value.FileRep != null)
                {
                    _currentProvider.Set(value.Item.GUID, value.Item.ConfigurationName);
                }
                _eventAggregator.GetEvent<RepositoryChangedEvent<T>>().Publish(value.Item);
            }
        }

        /// <summary>
        /// The name that Save as and Rename give.
        /// </summary>
        public string NewName
        {
            get => _newName;
            set => SetProperty(ref _newName, value);
        }

        public Visibility SaveButtonVisibility
        {
            get => _saveButtonVisibility is Visibility visibility ? visibility : Visibility.Visible;
            set
            {
                _saveButtonVisibility = value;
                OnPropertyChanged();
            }
        }

        public ICommand SaveCommand { get; }

        public ICommand SaveAsCommand { get; }

        public ICommand RenameCommand { get; }

        /// <summary>
        /// Saves the current configuration: asks the window for it as edited, or saves it as it is.
        /// </summary>
        public void ExecuteSaveCommand(object parameter) => Invoke<RepositorySaveInvokedEvent>(Save);

        /// <summary>
        /// Listens for the configurations that the window hands to be saved, and reads the folder.
        /// </summary>
        public void Initialize()
        {
            _eventAggregator.GetEvent<RepositorySaveEvent<T>>().Subscribe(Save);
            _eventAggregator.GetEvent<RepositorySaveAsEvent<T>>().Subscribe(SaveAs);
            _eventAggregator.GetEvent<RepositoryRenameEvent<T>>().Subscribe(Rename);
            Load(_reader.Construct(_path), null);
        }

        /// <summary>
        /// Reads the folder again and makes the kept current configuration current.
        /// </summary>
        public async Task Init()
        {
            Load(await _availableProvider.Provide(), null);
        }

        private void Load(List<DeserializedObjectFromFile<T>> items, string currentGuid)
        {
            items = _loadedConfigsFilter.Provide(items ?? new List<DeserializedObjectFromFile<T>>());
            if (!items.Any())
            {
                items = _defaultFactory.Construct().Select(x => new DeserializedObjectFromFile<T>(x)).ToList();
            }
            AvailableConfigurations = items;
            currentGuid = currentGuid ?? _currentProvider.Provide()?.GUID;
            _currentConfig = null;
            CurrentConfig = items.FirstOrDefault(x => x.Item.GUID == currentGuid) ?? items.FirstOrDefault();
        }

        private void Invoke<TEvent>(Action<T> save) where TEvent : PubSubEvent, new()
        {
            if (_useEventForSaving)
            {
                _eventAggregator.GetEvent<TEvent>().Publish();
            }
            else if (CurrentConfig != null)
            {
                save(CurrentConfig.Item);
            }
        }

        /// <summary>
        /// Saves over the configuration of the same Guid; a placeholder is saved as a new configuration.
        /// </summary>
        private void Save(T config)
        {
            if (config.GUID == NonSavableConfigurationGuid)
            {
                SaveAs(config);
                return;
            }
            Persist(config, config.ConfigurationName, true);
        }

        /// <summary>
        /// Saves as a new configuration under NewName, made unique among the folder's names.
        /// </summary>
        private void SaveAs(T config)
        {
            string name = string.IsNullOrWhiteSpace(NewName) ? config.ConfigurationName : NewName.Trim();
            string unique = name;
            for (int i = 2; AvailableConfigurations.Any(x => x.FileRep != null && x.Item.ConfigurationName == unique); i++)
            {
                unique = $"{name} ({i})";
            }
            config.GUID = Guid.NewGuid().ToString();
            Persist(config, unique, false);
        }

        /// <summary>
        /// Saves the configuration under NewName in place of its file of the old name.
        /// </summary>
        private void Rename(T config)
        {
            if (string.IsNullOrWhiteSpace(NewName) || AvailableConfigurations.Any(x => x.Item.ConfigurationName == NewName.Trim()))
            {
                return;
            }
            Persist(config, NewName.Trim(), true);
        }

        /// <summary>
        /// Writes the configuration under the name; replace: first removes the files of its Guid.
        /// </summary>
        private void Persist(T config, string name, bool replace)
        {
            foreach (DeserializedObjectFromFile<T> old in AvailableConfigurations.Where(x => replace && x.FileRep != null && x.Item.GUID == config.GUID))
            {
                _directory.Delete(System.IO.Path.GetFileNameWithoutExtension(old.FileRep.Name));
            }
            config.ConfigurationName = name;
            _directory.Save(config, name);
            Load(_reader.Construct(_path), config.GUID);
        }
    }
}
