using System.Collections.Generic;
using GarveDex.BimCore.Models.BimElement;
using GarveDex.Common.Model;

namespace GarveDex.BimTreeCore.UI.Model
{
    /// <summary>
    /// A row of the elements grid: the element it shows.
    /// </summary>
    public class BimElementDisplayModel : DisplayModel<IBimElement>
    {
        public BimElementDisplayModel(IBimElement element) : base(element.UID, element.E?.Name, element)
        {
        }
    }

    /// <summary>
    /// The rows whose cells are selected in the elements grid.
    /// </summary>
    public class DataGridSelectionChangedArgs
    {
        public List<BimElementDisplayModel> Elements { get; set; } = new List<BimElementDisplayModel>();
    }
}
