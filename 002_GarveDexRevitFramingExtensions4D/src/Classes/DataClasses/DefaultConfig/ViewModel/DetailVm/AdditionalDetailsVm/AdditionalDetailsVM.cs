/*
 * A tab of the details dialog that reuses the plate-details tab with its own group name.
 */
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.DetailVm.DetailsOnPlateVM;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Details;

namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.DetailVm.AdditionalDetailsVm
{
    /// <summary>A tab of the additional details in the details configuration dialog.</summary>
    public class AdditionalDetailsVM : VerticalHolesElementVM
    {
        /// <summary>
        /// The base is told these are details on plates, so it first names the group
        /// "DetailsOnPlate" and takes the caption as the tab's name.
        /// </summary>
        public AdditionalDetailsVM(VerticalHolesElementInfo info, string caption)
            : base(info, ConfigurationType.NONE, true, false, caption, null)
        {
            // Set before the rows are made, so the type row is made and read under
            // "AdditionalDetails".
            GroupName = "AdditionalDetails";
        }
    }
}
