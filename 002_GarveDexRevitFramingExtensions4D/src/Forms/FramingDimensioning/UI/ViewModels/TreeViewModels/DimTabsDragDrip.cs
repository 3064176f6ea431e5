/*
 * Keeps the selected measure rule's inner rules in the same order as its tabs after a tab is
 * dragged to a new position. The inherited drop does the move first, and then TabOrderChanged
 * swaps inner rules so each one sits at the index of its tab. It then publishes
 * MeasureRuleChangeEvent and MeasureOrderChangeEvent, rebuilds and recolors the tabs through
 * TreeViewModel, and restores the tab that was selected before.
 */
using Ac.Mui;
using GarveDex.Common.UI;
using GarveDex.CommonControls.UI;
using GarveDex.CommonControls.UI.TreeConfiguration.Classes.Interfaces;
using GarveDex.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Events;
using Prism.Events;
using GarveDex.CollectionExtensions;
using GongSolutions.Wpf.DragDrop;

namespace GarveDex.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ViewModels.TreeViewModels
{
    public class DimTabsDragDrip : DefaultDropHandler
    {
        private TreeViewModel _treeViewModel;
        private IEventAggregator _eventAggregator;
        public DimTabsDragDrip(TreeViewModel treeViewModel, IEventAggregator eventAggregator)
        {
            _eventAggregator = eventAggregator;
            _treeViewModel = treeViewModel;
        }

        public override void Drop(IDropInfo dropInfo)
        {
            // The default drop runs before the sync, so TabOrderChanged reads the tab order as it
            // is after the move.
            base.Drop(dropInfo);
            TabOrderChanged();
        }

        private void TabOrderChanged()
        {
            try
            {
                // Nothing is changed or published unless both the selected measure rule's inner
                // rules and the selected rule's tab list exist.
                if (_treeViewModel.SelectedMeasureRule?.InnerMeasureRules != null && _treeViewModel.SelectedRule?.TabsProvider != null)
                {
                    // Saved here so the same tab can be selected again after the rebuild and
                    // recoloring below.
                    var currentSelectedIndex = _treeViewModel.View.tc.SelectedIndex;
                    int count = _treeViewModel.SelectedRule.TabsProvider.Count;
                    // For each tab position, the tab's rule is found in InnerMeasureRules and
                    // swapped into that position. For example, tabs [B,A,C] with rules [A,B,C]: at
                    // 0, B is found at 1 and swapped, giving [B,A,C]; at 1 and 2 the indexes
                    // already match.
                    for (int index = 0; index < count; index++)
                    {
                        if (_treeViewModel.SelectedRule.TabsProvider[index] is TreeViewTabViewModel tab)
                        {
                            var elementActionWrapperIndex =
                                _treeViewModel.SelectedMeasureRule.InnerMeasureRules.FindIndex(x =>
                                    x.Model.Equals(tab.Rule));

                            // A rule with no matching tab (-1) or one already in place is left
                            // alone. Entries that are not TreeViewTabViewModel are skipped.
                            if (elementActionWrapperIndex >= 0 && elementActionWrapperIndex != index)
                                _treeViewModel.SelectedMeasureRule.InnerMeasureRules.SwapIndexes(index,
                                    elementActionWrapperIndex);
                        }
                    }

                    // Subscribers are notified only after the whole list is in its new order,
                    // followed by the tab rebuild and the order-change event.
                    _eventAggregator.GetEvent<MeasureRuleChangeEvent>().Publish(_treeViewModel.SelectedMeasureRule);
                    _treeViewModel.ReorderTabProviders();
                    _eventAggregator.GetEvent<MeasureOrderChangeEvent>().Publish();
                    _treeViewModel.RebindNestedTabColor();

                    _treeViewModel.View.tc.SelectedIndex = currentSelectedIndex;
                }
            }
            catch { }
        }
    }
}
