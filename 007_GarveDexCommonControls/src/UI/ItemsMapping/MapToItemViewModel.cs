using System.Collections.Generic;
using GarveDex.Common.Model;
using GarveDex.Wpf.Extensions.Base;

namespace GarveDex.CommonControls.UI.ItemsMapping
{
    /// <summary>
    /// One row of a mapping: a source item (a category, ...), the target item it maps to among those its source
    /// offers, and whether the row is run.
    /// </summary>
    public class MapToItemViewModel<TSource, TTarget> : BindableBase
    {
        private readonly Dictionary<string, List<DisplayModel<TTarget>>> _targetsBySourceId;
        private DisplayModel<TSource> _sourceItem;
        private DisplayModel<TTarget> _mappedToItem;
        private bool _perform = true;

        public MapToItemViewModel(Dictionary<string, List<DisplayModel<TTarget>>> targetsBySourceId,
            List<DisplayModel<TSource>> availableSources, DisplayModel<TSource> sourceItem, DisplayModel<TTarget> mappedToItem)
        {
            _targetsBySourceId = targetsBySourceId;
            AvailableSources = availableSources;
            _sourceItem = sourceItem;
            _mappedToItem = mappedToItem;
        }

        public List<DisplayModel<TSource>> AvailableSources { get; }

        /// <summary>
        /// The targets the source offers; none before a source is chosen.
        /// </summary>
        public List<DisplayModel<TTarget>> AvailableTargets =>
            _sourceItem != null && _targetsBySourceId.TryGetValue(_sourceItem.Id, out var targets) ? targets : new List<DisplayModel<TTarget>>();

        /// <summary>
        /// Choosing another source maps the row to the first target it offers.
        /// </summary>
        public DisplayModel<TSource> SourceItem
        {
            get => _sourceItem;
            set
            {
                if (SetProperty(ref _sourceItem, value))
                {
                    OnPropertyChanged(nameof(AvailableTargets));
                    MappedToItem = AvailableTargets.Count > 0 ? AvailableTargets[0] : null;
                }
            }
        }

        public DisplayModel<TTarget> MappedToItem
        {
            get => _mappedToItem;
            set => SetProperty(ref _mappedToItem, value);
        }

        public bool Perform
        {
            get => _perform;
            set => SetProperty(ref _perform, value);
        }
    }
}
