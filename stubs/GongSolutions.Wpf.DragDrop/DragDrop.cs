// Stand-in for GongSolutions.Wpf.DragDrop (drag and drop of items within and between ItemsControls),
// written from this project's calls; not the library's code.
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace GongSolutions.Wpf.DragDrop
{
    public interface IDropInfo
    {
        object Data { get; }
        IList SourceCollection { get; }
        IList TargetCollection { get; }
        int InsertIndex { get; }
        DragDropEffects Effects { get; set; }
    }

    public interface IDropTarget
    {
        void DragOver(IDropInfo dropInfo);
        void Drop(IDropInfo dropInfo);
    }

    internal class DropInfo : IDropInfo
    {
        public object Data { get; set; }
        public IList SourceCollection { get; set; }
        public IList TargetCollection { get; set; }
        public int InsertIndex { get; set; }
        public DragDropEffects Effects { get; set; }
    }

    /// <summary>Moves the dragged item from its collection to the target collection at the drop position.</summary>
    public class DefaultDropHandler : IDropTarget
    {
        public virtual void DragOver(IDropInfo dropInfo)
        {
            dropInfo.Effects = dropInfo.TargetCollection != null && !dropInfo.TargetCollection.IsReadOnly
                ? DragDropEffects.Move
                : DragDropEffects.None;
        }

        public virtual void Drop(IDropInfo dropInfo)
        {
            if (dropInfo.TargetCollection == null || dropInfo.Data == null) return;
            int insertIndex = dropInfo.InsertIndex;
            if (dropInfo.SourceCollection != null)
            {
                int oldIndex = dropInfo.SourceCollection.IndexOf(dropInfo.Data);
                if (oldIndex < 0) return;
                if (ReferenceEquals(dropInfo.SourceCollection, dropInfo.TargetCollection) && oldIndex < insertIndex)
                    insertIndex--;
                dropInfo.SourceCollection.RemoveAt(oldIndex);
            }
            if (insertIndex < 0 || insertIndex > dropInfo.TargetCollection.Count)
                insertIndex = dropInfo.TargetCollection.Count;
            dropInfo.TargetCollection.Insert(insertIndex, dropInfo.Data);
        }
    }

    public static class DragDrop
    {
        private const string Format = "GongSolutions.Wpf.DragDrop";
        private static readonly IDropTarget DefaultHandler = new DefaultDropHandler();
        private static Point _dragStart;
        private static object _dragItem;

        public static readonly DependencyProperty IsDragSourceProperty = DependencyProperty.RegisterAttached(
            "IsDragSource", typeof(bool), typeof(DragDrop), new PropertyMetadata(false, IsDragSourceChanged));

        public static readonly DependencyProperty IsDropTargetProperty = DependencyProperty.RegisterAttached(
            "IsDropTarget", typeof(bool), typeof(DragDrop), new PropertyMetadata(false, IsDropTargetChanged));

        public static readonly DependencyProperty DropHandlerProperty = DependencyProperty.RegisterAttached(
            "DropHandler", typeof(IDropTarget), typeof(DragDrop), new PropertyMetadata(null));

        public static void SetIsDragSource(UIElement target, bool value) => target.SetValue(IsDragSourceProperty, value);

        public static void SetIsDropTarget(UIElement target, bool value) => target.SetValue(IsDropTargetProperty, value);

        public static void SetDropHandler(UIElement target, IDropTarget value) => target.SetValue(DropHandlerProperty, value);

        private static void IsDragSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var element = (UIElement)d;
            element.PreviewMouseLeftButtonDown -= DragSourceMouseDown;
            element.PreviewMouseMove -= DragSourceMouseMove;
            if ((bool)e.NewValue)
            {
                element.PreviewMouseLeftButtonDown += DragSourceMouseDown;
                element.PreviewMouseMove += DragSourceMouseMove;
            }
        }

        private static void IsDropTargetChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var element = (UIElement)d;
            element.AllowDrop = (bool)e.NewValue;
            element.DragOver -= DropTargetDragOver;
            element.Drop -= DropTargetDrop;
            if ((bool)e.NewValue)
            {
                element.DragOver += DropTargetDragOver;
                element.Drop += DropTargetDrop;
            }
        }

        private static object ItemUnder(ItemsControl itemsControl, object originalSource)
        {
            if (!(originalSource is DependencyObject source)) return null;
            DependencyObject container = itemsControl.ContainerFromElement(source);
            return container == null ? null : itemsControl.ItemContainerGenerator.ItemFromContainer(container);
        }

        private static void DragSourceMouseDown(object sender, MouseButtonEventArgs e)
        {
            _dragStart = e.GetPosition(null);
            _dragItem = sender is ItemsControl itemsControl ? ItemUnder(itemsControl, e.OriginalSource) : null;
        }

        private static void DragSourceMouseMove(object sender, MouseEventArgs e)
        {
            if (_dragItem == null || e.LeftButton != MouseButtonState.Pressed) return;
            Vector moved = e.GetPosition(null) - _dragStart;
            if (System.Math.Abs(moved.X) < SystemParameters.MinimumHorizontalDragDistance &&
                System.Math.Abs(moved.Y) < SystemParameters.MinimumVerticalDragDistance) return;
            var source = (ItemsControl)sender;
            var data = new DataObject(Format, new DropInfo { Data = _dragItem, SourceCollection = source.ItemsSource as IList ?? source.Items });
            _dragItem = null;
            System.Windows.DragDrop.DoDragDrop(source, data, DragDropEffects.Move);
        }

        private static DropInfo DropInfoFor(object sender, DragEventArgs e)
        {
            if (!(sender is ItemsControl target) || !(e.Data.GetData(Format) is DropInfo dragged)) return null;
            IList targetCollection = target.ItemsSource as IList ?? target.Items;
            object over = ItemUnder(target, e.OriginalSource);
            return new DropInfo
            {
                Data = dragged.Data,
                SourceCollection = dragged.SourceCollection,
                TargetCollection = targetCollection,
                InsertIndex = over == null ? targetCollection.Count : targetCollection.IndexOf(over),
            };
        }

        private static IDropTarget HandlerOf(object sender) =>
            (IDropTarget)((DependencyObject)sender).GetValue(DropHandlerProperty) ?? DefaultHandler;

        private static void DropTargetDragOver(object sender, DragEventArgs e)
        {
            DropInfo dropInfo = DropInfoFor(sender, e);
            if (dropInfo == null) return;
            HandlerOf(sender).DragOver(dropInfo);
            e.Effects = dropInfo.Effects;
            e.Handled = true;
        }

        private static void DropTargetDrop(object sender, DragEventArgs e)
        {
            DropInfo dropInfo = DropInfoFor(sender, e);
            if (dropInfo == null) return;
            HandlerOf(sender).Drop(dropInfo);
            e.Handled = true;
        }
    }
}
