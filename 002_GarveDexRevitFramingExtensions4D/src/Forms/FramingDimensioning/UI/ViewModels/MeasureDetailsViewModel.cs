using GarveDex.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Base;
using GarveDex.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Models;

namespace GarveDex.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ViewModels
{
    /// <summary>
    /// The pane of a rule's measure details in one view.
    /// </summary>
    public class MeasureDetailsViewModel : ViewModelBaseForDetails
    {
        private MeasureDetailsWrapper _measureDetails;

        public MeasureDetailsWrapper MeasureDetails
        {
            get => _measureDetails;
            set => SetProperty(ref _measureDetails, value);
        }
    }
}
