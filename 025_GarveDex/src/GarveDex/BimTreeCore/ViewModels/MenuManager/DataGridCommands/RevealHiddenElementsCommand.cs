/*
 * Menu command that asks listeners to reveal hidden elements by publishing
 * RevealHiddenElementsEvent, with no payload, through the event aggregator. It does not depend on
 * the grid selection at all: the constructor subscribes to no selection event, CanExecute returns
 * true every time, and Execute ignores its argument.
 */
using System;
using System.Windows;
using System.Windows.Input;
using GarveDex.CommonControls.UI.Commands;
using GarveDex.CommonControls.UI.DialogService;
using GarveDex.Wpf.Extensions.Base;
using Ac.Mui;
using Localization = Ac.Mui.Localization;
using GarveDex.Common.Excecutors.Interfaces;
using GarveDex.ElementExtentions;
using GarveDex.BimTreeCore.UI.Events;
using Prism.Events;

namespace GarveDex.BimTreeCore.ViewModels.MenuManager.DataGridCommands
{
    public class RevealHiddenElementsCommand : IUiCommand, IUiMenuItem
    {
        private IMessageDialogService _messageDialogService;
        private IEventAggregator _eventAggregator;
        private RelayCommand _command;
        private readonly DocumentContainer _docH;
        private IExecutor<Action> _taskExecutor;
        public CommandVisualState VisualState { get; set; }
        public MenuPlaceHolder PlaceHolder { get; set; }
        public MenuItemIdentification Group { get; set; }
        public MenuItemIdentification Id { get; set; }
        public ICommand Command { get => _command; set => _command = value as RelayCommand; }
        public Visibility VisibilityState { get; set; }
        public static string Uid = "RevealHiddenElementsCommand";

        /// <summary>
        /// Unlike the selection-based commands, this constructor subscribes to nothing, so nothing
        /// in this class ever calls OnCanExecuteChanged and the enabled state stays fixed.
        /// </summary>
        private RevealHiddenElementsCommand(MenuItemIdentification groupId, DocumentContainer docH, IEventAggregator eventAggregator)
        {
            _docH = docH;
            _eventAggregator = eventAggregator;
            Group = groupId;
            Id = MenuItemIdentification.Create(Localization.GetString("globalCaptionRevealHidden", "Reveal Hidden"), Uid);
            Command = new RelayCommand(Execute, CanExecute);
        }

        /// <summary>
        /// The constructor is private, so Create is the only way to build an instance, and it
        /// stores the task executor on that instance.
        /// </summary>
        public static RevealHiddenElementsCommand Create(MenuItemIdentification groupId, DocumentContainer docH,IExecutor<Action> taskExecutor, IEventAggregator eventAggregator) => new RevealHiddenElementsCommand(groupId, docH, eventAggregator).SetTaskExecutor(taskExecutor);
        private RevealHiddenElementsCommand SetTaskExecutor(IExecutor<Action> taskExecutor)
        {
            _taskExecutor = taskExecutor;
            return this;
        }
        /// <summary>
        /// Any exception thrown while getting or publishing the event is swallowed, and the menu
        /// action simply ends.
        /// </summary>
        public void Execute(object obj)
        {
            try
            {
                _eventAggregator.GetEvent<RevealHiddenElementsEvent>().Publish();
            }
            catch
            {
                // ignored
            }
        }
        /// <summary>
        /// Always enabled, because revealing needs no selection or parameter.
        /// </summary>
        public bool CanExecute(object obj)
        {
            return true;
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
