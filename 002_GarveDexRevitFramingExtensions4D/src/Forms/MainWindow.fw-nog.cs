using Autodesk.Revit.DB;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;

namespace GarveDex.Revit.FramingExtensions4D.Forms
{
    public partial class MainWindow
    {
        /// <summary>The settings of an opening of a frame.</summary>
        public void Init(FrameInfoOpeningConfig openingConfig, TotalFrame frame, Document doc, BeamTypesCahce beamCache)
        {
            ProjectDocument = doc;
            ShowDialogTabs(new DefaultFrameInfoWPF(openingConfig.OpeningType, frame.CommonWallFrameInfo.Filter,
                frame.CommonWallFrameInfo.ToolsSettings.EnableFormulasForWoodElements, frame.GetDefaultFrameInfo(), openingConfig,
                doc, beamCache, this, _frameHostType, frame.GetConfigurationType(), openingConfig.MeterialType));
        }

        /// <summary>The settings of an additional horizontal element of a frame.</summary>
        public void Init(AdditionalElementCreateData additionalElement, TotalFrame frame, Document doc, BeamTypesCahce beamCache)
        {
            ProjectDocument = doc;
            ShowDialogTabs(new DefaultFrameInfoWPF(additionalElement, frame, doc, FramingMode.ModifyHorizontal, this, beamCache,
                _frameHostType, FormShowReason.ModifyInstanceConfiguration));
        }
    }
}
