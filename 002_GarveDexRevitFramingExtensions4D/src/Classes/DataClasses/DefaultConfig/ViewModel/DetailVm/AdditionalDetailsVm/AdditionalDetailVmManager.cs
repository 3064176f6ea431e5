using Autodesk.Revit.DB;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;

namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.DetailVm.AdditionalDetailsVm
{
    /// <summary>
    /// The tabs of the additional details in the details configuration dialog; the document and the detail types come
    /// with the rows, once all tabs are in.
    /// </summary>
    public class AdditionalDetailVmManager : DetailsOnPlateVmManager
    {
        public AdditionalDetailVmManager()
            : base(null, "", null, ConfigurationType.NONE)
        {
        }

        protected override string CaptionKey => "globalCaptionAdditionalDetailsTab";

        public void CreateRuleParameters(Document doc, string lengthFormat, BeamTypesCahce detailTypes, ConfigurationType ct)
        {
            _doc = doc;
            _lengthFormat = lengthFormat;
            _detailTypes = detailTypes;
            _ct = ct;
            CreateRuleParameters();
        }
    }
}
