/*
 * Links a mapping editor to a configuration repository through Prism events. When the repository
 * publishes a changed configuration, convertConfigToVM turns it into a new MappingVm. When the
 * repository asks to save, save as or rename, this view model answers by publishing the current
 * mapping, turned back into a configuration by collectCurrentConfigInfoFunc. ViewLoaded does the
 * first load. The two functions passed in are the only link between configurations and rows.
 */
using System;
using System.Windows.Input;
using GarveDex.CommonControls.UI.RepositoriesUI.RepositoryManager.Events;
using GarveDex.CommonControls.UI.RepositoriesUI.RepositoryManager.ViewModels;
using GarveDex.ElementExtentions;
using GarveDex.Repository.Configuration.Interfaces;
using GarveDex.Wpf.Extensions.Base;
using Prism.Events;

namespace GarveDex.CommonControls.UI.ItemsMapping
{
    /// <summary>
    /// The window of a mapping kept in configurations: the repository's current configuration is shown as the
    /// mapping (convertConfigToVM) and the mapping as edited is saved as a configuration (collectCurrentConfigInfoFunc).
    /// OK closes the window with true, Cancel with false.
    /// </summary>
    public class MapToItemMainViewModel<TConfig, TSource, TTarget> : ViewModelBase where TConfig : class, IConfiguration
    {
        /// <summary>
        /// Protected so that derived view models can reach the repository directly.
        /// </summary>
        protected readonly RepositoryManager<TConfig> _repositoryVm;
        private readonly Action _onLoadedAction;
        private readonly Func<TConfig, MapToItemsViewModel<TSource, TTarget>> _convertConfigToVM;
        private readonly Func<MapToItemsViewModel<TSource, TTarget>, TConfig> _collectCurrentConfigInfoFunc;
        private MapToItemsViewModel<TSource, TTarget> _mappingVm;

        public MapToItemMainViewModel(IEventAggregator eventAggregator, DocumentContainer docH, RepositoryManager<TConfig> repositoryVm,
            Action onLoadedAction, Func<TConfig, MapToItemsViewModel<TSource, TTarget>> convertConfigToVM,
            Func<MapToItemsViewModel<TSource, TTarget>, TConfig> collectCurrentConfigInfoFunc)
        {
            _repositoryVm = repositoryVm;
            _onLoadedAction = onLoadedAction;
            _convertConfigToVM = convertConfigToVM;
            _collectCurrentConfigInfoFunc = collectCurrentConfigInfoFunc;
            // Each changed configuration replaces the whole mapping view model, so any edits not
            // yet saved are dropped.
            eventAggregator.GetEvent<RepositoryChangedEvent<TConfig>>().Subscribe(config => MappingVm = _convertConfigToVM(config));
            // The repository only signals that a save was asked for. The reply carries the
            // configuration, built from MappingVm at that moment.
            eventAggregator.GetEvent<RepositorySaveInvokedEvent>().Subscribe(() => eventAggregator.GetEvent<RepositorySaveEvent<TConfig>>().Publish(GetCurrentConfiguration()));
            eventAggregator.GetEvent<RepositorySaveAsInvokedEvent>().Subscribe(() => eventAggregator.GetEvent<RepositorySaveAsEvent<TConfig>>().Publish(GetCurrentConfiguration()));
            // A rename also sends the current mapping, in the same way as save and save as.
            eventAggregator.GetEvent<RepositoryRenameInvokedEvent>().Subscribe(() => eventAggregator.GetEvent<RepositoryRenameEvent<TConfig>>().Publish(GetCurrentConfiguration()));
            OkCommand = new RelayCommand(o => CloseView(true));
            CancelCommand = new RelayCommand(o => CloseView(false));
        }

        public RepositoryManager<TConfig> RepositoryVm => _repositoryVm;

        public MapToItemsViewModel<TSource, TTarget> MappingVm
        {
            get => _mappingVm;
            // SetProperty raises the change notice, so the view rebinds to the new rows.
            set => SetProperty(ref _mappingVm, value);
        }

        public ICommand OpenElementNumberingConfigurationsCommand { get; set; }

        public ICommand OkCommand { get; }

        public ICommand CancelCommand { get; }

        /// <summary>
        /// Reads what the mapping holds, then shows the repository's current configuration.
        /// </summary>
        public override void ViewLoaded()
        {
            _onLoadedAction?.Invoke();
            // Where the repository has no current configuration, convertConfigToVM is passed null.
            MappingVm = _convertConfigToVM(_repositoryVm.CurrentConfig?.Item);
        }

        /// <summary>
        /// The mapping as edited, as a configuration.
        /// </summary>
        public TConfig GetCurrentConfiguration()
        {
            // MappingVm is read at call time, so before ViewLoaded or a change event it is null,
            // and the function then gets null.
            return _collectCurrentConfigInfoFunc(MappingVm);
        }
    }
}
