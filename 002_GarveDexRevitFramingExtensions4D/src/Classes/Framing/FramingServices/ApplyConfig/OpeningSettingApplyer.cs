using GarveDex.ElementUtils;
using GarveDex.ProgressBar;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.Update;
using Autodesk.Revit.DB;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Framing.FramingServices.ApplyConfig
{
    public class OpeningSettingApplyer
    {
        private readonly Document _doc;
        private readonly TotalFrame _frame;

        public OpeningSettingApplyer(Document doc, TotalFrame frame)
        {
            _doc = doc;
            _frame = frame;
            
        }
        
        /// <summary>
        /// The opening takes the opening configuration (a copy of its settings, under its name) and the frame is
        /// updated, its header, sill and cripples laid again by those settings.
        /// </summary>
        public void Apply(FrameOpening fOpening, FrameInfoOpeningConfig openingConfig)
        {
            FrameOpeningSettingsApplier.ApplyDefault(fOpening, openingConfig, _doc, _frame);
            var host = _frame.FramingHost ?? new FramingHost(_doc.GetElement(_frame.CommonWallFrameInfo?.FrameHostUniqueId ?? ""));
            FramingUpdater.GetUpdaterForFrame(host, _frame).UpdateFrame(_frame);
        }
    }
}
