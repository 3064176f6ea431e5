/*
 * Menu command that extends the grid's cell selection to the whole column of the first selected
 * cell. It works directly on the DataGrid passed as the command parameter and publishes no events.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using GarveDex.CommonControls.UI.Commands;
using GarveDex.CommonControls.UI.DialogService;
using GarveDex.Wpf.Extensions.Base;
using Ac.Mui;
using Localization = Ac.Mui.Localization;
using Prism.Events;

namespace GarveDex.BimTreeCore.ViewModels.MenuManager.DataGridCommands
{
    public class SelectColumnCommand : IUiCommand, IUiMenuItem
    {
        public static readonly string Uid = "SelectColumnCommand";

        public CommandVisualState VisualState { get; set; }
        public MenuItemIdentification Group { get; set; }
        public MenuItemIdentification Id { get; set; }
        public ICommand Command { get; set; }
        public Visibility VisibilityState { get; set; }
        public MenuPlaceHolder PlaceHolder { get; set; } = MenuPlaceHolder.MainWindow;
        private IMessageDialogService _messageDialogService;
        public IEventAggregator EventAggregator;
        private SelectColumnCommand()
        {
            Id = MenuItemIdentification.Create(Localization.GetString(GlobalConstants.menuItemSelectColumn, "Select Column"), Uid, 1);
            Command = new RelayCommand(Execute, CanExecute);
        }
        /// <summary>
        /// Group and EventAggregator are set through an object initializer, after the private
        /// constructor has already built Id and Command.
        /// </summary>
        public static SelectColumnCommand Create(MenuItemIdentification groupId, IEventAggregator eventAggregator) => new SelectColumnCommand() { Group = groupId, EventAggregator = eventAggregator };
        public void Execute(object obj)
        {
            try
            {
                if (!(obj is DataGrid dataGrid))
                    return;

                // The column is taken from the first selected cell. With no selection, this index
                // throws and the outer catch ends the command.
                var colHeader = dataGrid.SelectedCells[0].Column;
                // Clearing first makes the result exactly one column: a selection of cells in
                // columns A and B becomes all of column A.
                dataGrid.SelectedCells.Clear();
                foreach (var item in dataGrid.Items)
                {
                    // A row that cannot be added as a cell is skipped, so the remaining rows are
                    // still selected.
                    try
                    {
                        dataGrid.SelectedCells.Add(new DataGridCellInfo(item, colHeader));
                    }
                    catch
                    {
                        // ignored
                    }
                }
            }
            catch
            {
                // ignored
            }
        }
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
