using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.FramingServices.ApplyConfig;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.Update;
using GarveDex.Revit.FramingExtensions4D.Classes.Selection;
using GarveDex.Revit.FramingExtensions4D.Forms;

namespace GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Opening
{
    /// <summary>
    /// Changes the settings of one opening of a frame in the opening configuration window.
    /// </summary>
    public class OpeningModifyer
    {
        private readonly UIDocument _uiDoc;

        public OpeningModifyer(UIDocument uiDoc)
        {
            _uiDoc = uiDoc;
        }

        /// <summary>
        /// Shows the settings of the frame's opening made for the opening element <paramref name="openingUid"/>; OK
        /// (or apply) takes them into the opening and updates the frame. Cancelled where the frame has no such opening
        /// or the opening no settings.
        /// </summary>
        public Result PromptToChangeOpeningParameters(WallAndFrames wallAndFrame, string openingUid, BeamTypesCahce beamCache,
            Element selectedElement)
        {
            var frame = wallAndFrame.Frames[0];
            var opening = FrameOpeningUtils.FindOpening(frame, openingUid);
            if (!(opening?.OpeningSettings is FrameInfoOpeningConfig openingConfig))
                return Result.Cancelled;
            var doc = _uiDoc.Document;
            var window = new MainWindow(GLOBAL_STATE.FRAME_HOST_TYPE, MainWindowType.Other);
            window.Init(openingConfig, frame, doc, beamCache);
            new ModifyOpeningApplyManager(window, _uiDoc, OpeningOpeningJoinType.Invalid, openingConfig.OpeningType, () =>
            {
                window.WPF.PersistOpeningFromModifyOpeningConfigs(doc);
                new OpeningSettingApplyer(doc, frame).Apply(opening, openingConfig);
                FramingUpdater.GetUpdaterForFrame(wallAndFrame.FrameHost, frame).UpdateFrame(frame);
            }).Show();
            return Result.Succeeded;
        }
    }
}
