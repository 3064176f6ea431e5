using Autodesk.Revit.DB;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;

namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.DetailVm
{
    /// <summary>The tabs of the details on studs in the details configuration dialog.</summary>
    public class DetailOnStudVmManager : DetailsOnPlateVmManager
    {
        public DetailOnStudVmManager(Document doc, string lengthFormat, BeamTypesCahce detailTypes, ConfigurationType ct)
            : base(doc, lengthFormat, detailTypes, ct)
        {
        }
    }
}
