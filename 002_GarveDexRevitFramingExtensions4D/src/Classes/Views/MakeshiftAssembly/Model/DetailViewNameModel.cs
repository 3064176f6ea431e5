using System;
using System.Linq;
using GarveDex.Wpf.Extensions.Collections;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Views.MakeshiftAssembly.Model
{
    /// <summary>
    /// How detail views are named: the parts offered (one for each parameter) and the parts chosen, in
    /// their order.
    /// </summary>
    public class DetailViewNameModel
    {
        public TrulyObservableCollection<DetailViewNameParameterItem> AvailableItems { get; set; } =
            new TrulyObservableCollection<DetailViewNameParameterItem>(Enum.GetValues(typeof(DetailViewNameParameterItemType))
                .Cast<DetailViewNameParameterItemType>().Select(x => new DetailViewNameParameterItem(x)));

        public TrulyObservableCollection<DetailViewNameParameterItem> SelectedItems { get; set; } = new TrulyObservableCollection<DetailViewNameParameterItem>();

        /// <summary>
        /// Drops the chosen parts whose parameter is no longer offered.
        /// </summary>
        public void SynchronizeSelectedWithAvailabale()
        {
            for (var i = SelectedItems.Count - 1; i >= 0; i--)
            {
                if (AvailableItems.All(x => x.Parameter != SelectedItems[i].Parameter))
                {
                    SelectedItems.RemoveAt(i);
                }
            }
        }
    }
}
