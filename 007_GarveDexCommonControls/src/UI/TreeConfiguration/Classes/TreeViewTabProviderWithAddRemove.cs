/*
 * Bridges a tab header's buttons to its owner. Each command, when run, passes this tab itself to
 * one of the two actions given at construction, so the owner learns which tab asked to add a
 * neighbour or to be removed. The command parameter is ignored.
 */
using System.Windows.Input;
using GarveDex.Wpf.Extensions.Base;
using GarveDex.Wpf.Extensions.EventsHandlers.WeakAction;

namespace GarveDex.CommonControls.UI.TreeConfiguration.Classes
{
    /// <summary>
    /// A tab whose header adds a tab beside it or removes it: the commands hand this tab to the owner's actions.
    /// </summary>
    public class TreeViewTabProviderWithAddRemove : TreeViewTabProviderBase
    {
        private readonly WeakAction<TreeViewTabProviderWithAddRemove> _addTabAction;
        private readonly WeakAction<TreeViewTabProviderWithAddRemove> _removeTabAction;

        /// <summary>
        /// Protected and settable through the public properties, so a subclass or a binding can
        /// swap a command. A swapped command no longer reaches the matching action.
        /// </summary>
        protected ICommand _addTabCommand;
        protected ICommand _removeTabCommand;

        public TreeViewTabProviderWithAddRemove(
            WeakAction<TreeViewTabProviderWithAddRemove> addTabAction,
            WeakAction<TreeViewTabProviderWithAddRemove> removeTabAction)
        {
            _addTabAction = addTabAction;
            _removeTabAction = removeTabAction;
            _addTabCommand = new RelayCommand(AddTab);
            _removeTabCommand = new RelayCommand(RemoveTab);
        }

        public ICommand AddTabCommand
        {
            get => _addTabCommand;
            set => _addTabCommand = value;
        }

        public ICommand RemoveTabCommand
        {
            get => _removeTabCommand;
            set => _removeTabCommand = value;
        }

        protected void AddTab(object parameter)
        {
            // A null action makes the command do nothing.
            _addTabAction?.Execute(this);
        }

        protected void RemoveTab(object parameter)
        {
            _removeTabAction?.Execute(this);
        }
    }
}
