/*
 * Holds the editable rows of a source-to-target mapping for binding. The constructor copies the
 * given rows into an observable collection and fixes the captions and description. AddCommand asks
 * the caller's factory for one more row and appends it, so a bound list updates at once.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using GarveDex.Wpf.Extensions.Base;

namespace GarveDex.CommonControls.UI.ItemsMapping
{
    /// <summary>
    /// The rows of a mapping, with the captions of its source and target columns; Add appends a row that the
    /// caller's factory makes.
    /// </summary>
    public class MapToItemsViewModel<TSource, TTarget> : BindableBase
    {
        public MapToItemsViewModel(List<MapToItemViewModel<TSource, TTarget>> items, Func<MapToItemViewModel<TSource, TTarget>> addNewItem,
            string sourceCaption, string targetCaption, string description)
        {
            // This copies the list, so rows added later go only to AvailableItems and not to the
            // caller's list.
            AvailableItems = new ObservableCollection<MapToItemViewModel<TSource, TTarget>>(items);
            SourceCaption = sourceCaption;
            TargetCaption = targetCaption;
            Description = description;
            AddCommand = new RelayCommand(o =>
            {
                // A null factory or a null result adds nothing. The command parameter is ignored.
                var item = addNewItem?.Invoke();
                if (item != null)
                {
                    AvailableItems.Add(item);
                }
            });
        }

        public ObservableCollection<MapToItemViewModel<TSource, TTarget>> AvailableItems { get; }

        public string SourceCaption { get; }

        public string TargetCaption { get; }

        public string Description { get; }

        public ICommand AddCommand { get; }
    }
}
