using System.Collections.Generic;
using GarveDex.Common.Model;

namespace GarveDex.CommonControls.UI.GetValueViews
{
    /// <summary>
    /// Gives the item a user chooses from a list of items.
    /// </summary>
    public interface ISimpleListSelectionProvider<T>
    {
        List<DisplayModel<T>> AvailableItems { get; }

        /// <summary>The item chosen; default where none is.</summary>
        T Provide();
    }
}
