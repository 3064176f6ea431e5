using System.Collections.Generic;
using System.Linq;
using GarveDex.Common.Model;
using GarveDex.Repository.Repositories.Interfaces;
using GarveDex.Wpf.Extensions.Base;

namespace GarveDex.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Base
{
    /// <summary>
    /// Base of the view models of the dimension configuration's windows and detail panes.
    /// </summary>
    public class ViewModelBaseForDetails : ViewModelBase
    {
        /// <summary>
        /// The item of the available types that stands for the chosen one (the same id), so that a list shows it as
        /// chosen; where the list has none, the repository's item of that id; else the chosen one as it is.
        /// </summary>
        protected DisplayModel LoadDimensionDisplayModels(IGetRepositoryWithMaybe<DisplayModel> dimensionTypesRepository, IEnumerable<DisplayModel> dimensionTypes, DisplayModel selectedDimensionTypeId)
        {
            if (selectedDimensionTypeId == null)
                return null;

            return dimensionTypes?.FirstOrDefault(t => t.Id == selectedDimensionTypeId.Id)
                   ?? dimensionTypesRepository?.Get(selectedDimensionTypeId.Id)?.Value
                   ?? selectedDimensionTypeId;
        }
    }
}
