/*
 * Extends the add/remove tab provider with relay commands whose can-execute checks call weakly
 * held predicates, so bound UI enables adding or removing tabs only while those report true.
 */
using GarveDex.Wpf.Extensions.Base;
using GarveDex.Wpf.Extensions.EventsHandlers.WeakAction;

namespace GarveDex.CommonControls.UI.TreeConfiguration.Classes
{
    public class TreeViewTabProviderWithAddRemoveCommands : TreeViewTabProviderWithAddRemove
    {
        private readonly WeakFunc<bool> _canAddTab;

        private readonly WeakFunc<bool> _canRemoveTab;

        public TreeViewTabProviderWithAddRemoveCommands(
            WeakAction<TreeViewTabProviderWithAddRemove> addTabAction,
            WeakAction<TreeViewTabProviderWithAddRemove> removeTabAction,
            WeakFunc<bool> canAddTab,
            WeakFunc<bool> canRemoveTab)
            : base(addTabAction, removeTabAction)
        {
            _canAddTab = canAddTab;
            _canRemoveTab = canRemoveTab;

            // Both command fields come from the base class; each passes its command parameter to
            // the base RemoveTab or AddTab.
            _removeTabCommand = new RelayCommand(param => RemoveTab(param), param => _canRemoveTab.Execute());
            _addTabCommand = new RelayCommand(param => AddTab(param), param => _canAddTab.Execute());
        }
    }
}
