/*
 * Represents one tab under a tree node. It holds arbitrary data plus display settings such as its
 * name, images, tag and visibility. Its add and remove commands pass the tab's Rule to weakly held
 * actions that whoever creates the tab assigns.
 */
using System.Windows.Input;
using GarveDex.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using GarveDex.CommonControls.UI.TreeConfiguration.Classes.Interfaces;
using GarveDex.Wpf.Extensions.ObservableCollections;
using GarveDex.Wpf.Extensions.Base;
using GarveDex.Wpf.Extensions.EventsHandlers.WeakAction;
using GarveDex.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ModelWrappers;
using GarveDex.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Base;
using GarveDex.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Factories.TreeViewFactories;
using GarveDex.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Events;

namespace GarveDex.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ViewModels.TreeViewModels
{
    public class TreeViewTabViewModel : ViewModelBaseForDetails, ITreeViewTabProvider
    {
        private ICommand _addTabCommand;
        private ICommand _removeTabCommand;

        public TreeViewTabViewModel(object data, string displayName)
        {
            Data = data;
            DisplayName = displayName;
            Initialize();
        }

        /// <summary>
        /// These are plain auto-properties that raise no change notification of their own.
        /// </summary>
        public object Data { get; set; }
        public string DisplayName { get; set; }
        public bool IsVisible { get; set; }
        public string TabInnerImage { get; set; }
        public string TabOutterImage { get; set; }
        public string TAG { get; set; }
        public bool ShowNotificationCircle { get; set; }

        public WeakAction<MeasureRule> AddTabAction { get; set; }
        public WeakAction<MeasureRule> RemoveTabAction { get; set; }

        /// <summary>
        /// The command is created on first read unless one was assigned, so a setter can replace
        /// it.
        /// </summary>
        public ICommand AddTabCommand { get => _addTabCommand ?? (_addTabCommand = new RelayCommandWithRS(AddTab)); set => _addTabCommand = value; }
        public ICommand RemoveTabCommand { get => _removeTabCommand ?? (_removeTabCommand = new RelayCommandWithRS(RemoveTab)); set => _removeTabCommand = value; }

        public MeasureRule Rule { get; set; }

        private void AddTab(object o)
        {
            // The command parameter is ignored; the tab's own Rule is passed on. Nothing happens
            // when no action is set.
            AddTabAction?.Execute(Rule);
        }

        private void RemoveTab(object o)
        {
            RemoveTabAction?.Execute(Rule);
        }
        private void Initialize()
        {
            // New tabs start visible.
            IsVisible = true;
        }
    }
}
