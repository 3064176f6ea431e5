/*
 * Menu command that isolates the elements of the current grid selection by publishing them on
 * IsolateElementsEvent through the event aggregator. Selection events store the latest arguments,
 * and those arguments drive both CanExecute and the list that Execute sends; the command's own
 * parameter is ignored.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using GarveDex.CommonControls.UI.Commands;
using GarveDex.CommonControls.UI.DialogService;
using GarveDex.Wpf.Extensions.Base;
using Ac.Mui;
using Localization = Ac.Mui.Localization;
using GarveDex.Common.Excecutors.Interfaces;
using GarveDex.CollectionExtensions;
using GarveDex.ElementExtentions;
using GarveDex.BimTreeCore.UI.Events;
using GarveDex.BimTreeCore.UI.Model;
using Autodesk.Revit.DB;
using Prism.Events;

namespace GarveDex.BimTreeCore.ViewModels.MenuManager.DataGridCommands
{
    public class IsolateElementsCommand : IUiCommand, IUiMenuItem
    {
        private IMessageDialogService _messageDialogService;
        private IEventAggregator _eventAggregator;
        private RelayCommand _command;
        private readonly DocumentContainer _docH;
        private IExecutor<Action> _taskExecutor;
        /// <summary>
        /// Set by DataGridSelectionChanged and null until the first selection event, which keeps
        /// the command disabled until then.
        /// </summary>
        private DataGridSelectionChangedArgs _currentSelectedCellsArgs;
        public CommandVisualState VisualState { get; set; }
        public MenuPlaceHolder PlaceHolder { get; set; }
        public MenuItemIdentification Group { get; set; }
        public MenuItemIdentification Id { get; set; }
        public ICommand Command { get => _command; set => _command = value as RelayCommand; }
        public Visibility VisibilityState { get; set; }
        public static string Uid = "IsolateElementsCommand";

        private IsolateElementsCommand(MenuItemIdentification groupId, DocumentContainer docH, IEventAggregator eventAggregator)
        {
            _docH = docH;
            _eventAggregator = eventAggregator;
            Group = groupId;
            Id = MenuItemIdentification.Create(Localization.GetString("globalCaptionIsolateElement", "Isolate Element"), Uid);
            Command = new RelayCommand(Execute, CanExecute);
            // Because of this subscription, each selection change stores the arguments and makes
            // the UI re-query CanExecute.
            eventAggregator.GetEvent<DataGridSelectionChangedEvent<DataGridSelectionChangedArgs>>().Subscribe(DataGridSelectionChanged);
        }

        private void DataGridSelectionChanged(DataGridSelectionChangedArgs selectedCellsArgs)
        {
            try
            {
                _currentSelectedCellsArgs = selectedCellsArgs;
                _command.OnCanExecuteChanged();
            }
            catch
            {
                
            }
            
        }

        /// <summary>
        /// The constructor is private, so Create is the only way to build an instance together with
        /// its task executor.
        /// </summary>
        public static IsolateElementsCommand Create(MenuItemIdentification groupId, DocumentContainer docH,IExecutor<Action> taskExecutor, IEventAggregator eventAggregator) => new IsolateElementsCommand(groupId, docH, eventAggregator).SetTaskExecutor(taskExecutor);
        private IsolateElementsCommand SetTaskExecutor(IExecutor<Action> taskExecutor)
        {
            _taskExecutor = taskExecutor;
            return this;
        }
        public void Execute(object obj)
        {
            try
            {
                // Only rows that are not linked and have a non-null E are sent, as a list of their
                // E values. If every non-linked row lacks E, the published list is empty. Any
                // exception, including one from a null selection, is swallowed.
                var elems = _currentSelectedCellsArgs.Elements.FindAll(x=>x.Value.E != null && !x.Value.IsLinkedElement).Select(x=>x.Value.E).ToList();
                _eventAggregator.GetEvent<IsolateElementsEvent>().Publish(elems);
            }
            catch
            {
                // ignored
            }
        }
        /// <summary>
        /// Returns true when the stored selection has at least one element that is not linked. This
        /// holds even when Execute would publish an empty list because those elements lack E.
        /// </summary>
        public bool CanExecute(object obj)
        {
            if (_currentSelectedCellsArgs == null)
                return false;
            if (_currentSelectedCellsArgs.Elements.IsNotEmpty())
            {
                return _currentSelectedCellsArgs.Elements.Any(x => !x.Value.IsLinkedElement);
            }
            return false;
        }
        public void Undo()
        {
        }
        

        public void SetMessageService(IMessageDialogService messageDialogService)
        {
            _messageDialogService = messageDialogService;
        }
    }
}
