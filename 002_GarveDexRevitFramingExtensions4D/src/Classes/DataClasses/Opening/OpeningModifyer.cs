using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.FramingServices.ApplyConfig;
using GarveDex.Revit.FramingExtensions4D.Classes.Framing.Update;
using GarveDex.Revit.FramingExtensions4D.Classes.Selection;
using GarveDex.Revit.FramingExtensions4D.Forms;
using GarveDex.ElementUtils;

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
            var opening = FrameOpeningUtils.FindOpening(wallAndFrame.Frames[0], openingUid);
            return opening?.OpeningSettings is FrameInfoOpeningConfig
                ? ShowOpeningsWindow(new List<(WallAndFrames Host, FrameOpening Opening)> { (wallAndFrame, opening) }, beamCache)
                : Result.Cancelled;
        }

        /// <summary>
        /// The openings that the user picks one by one (doors and windows of framed hosts, or frame elements of their
        /// framing) until Esc: the opening window shows the settings of the first that has any, and OK (or apply) takes
        /// them into every picked opening and updates their frames. Cancelled where no picked opening has settings.
        /// </summary>
        public Result PromptToChangeOpeningsParameters()
        {
            GLOBAL_SETTINGS.GlobalBeamsCache = DefaultSettingsUtilities.InitMaterialClassTypes(_uiDoc.Document, true);
            var picked = new List<(WallAndFrames Host, FrameOpening Opening)>();
            while (true)
            {
                FramedHostObjectSelectionManager.GetSingleOpeningAndFrame(_uiDoc, out var openingUid, out var wallAndFrames,
                    checkMiddleFrame: true, checkForOpeningOnly: false, checkForFrame: true);
                SelectionUtils.ClearSelection(_uiDoc);
                if (wallAndFrames == null)
                    break;
                // openings of one frame are changed on one model of it, so that each update keeps the others' changes
                wallAndFrames = picked.Select(x => x.Host).FirstOrDefault(x => x.FrameHost.UniqueId == wallAndFrames.FrameHost.UniqueId
                                                                             && x.Frames[0].LayerInfo?.Number == wallAndFrames.Frames.FirstOrDefault()?.LayerInfo?.Number) ?? wallAndFrames;
                var opening = FrameOpeningUtils.FindOpening(wallAndFrames.Frames.FirstOrDefault(), openingUid);
                if (opening?.OpeningSettings is FrameInfoOpeningConfig && picked.All(x => x.Opening.OpeningInfo?.OpeningUID != openingUid))
                    picked.Add((wallAndFrames, opening));
            }

            return picked.Count == 0 ? Result.Cancelled : ShowOpeningsWindow(picked, GLOBAL_SETTINGS.GlobalBeamsCache);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private Result ShowOpeningsWindow(List<(WallAndFrames Host, FrameOpening Opening)> picked, BeamTypesCahce beamCache)
        {
            var doc = _uiDoc.Document;
            var openingConfig = picked[0].Opening.OpeningSettings;
            var window = new MainWindow(GLOBAL_STATE.FRAME_HOST_TYPE, MainWindowType.Other);
            window.Init(openingConfig, picked[0].Host.Frames[0], doc, beamCache);
            new ModifyOpeningApplyManager(window, _uiDoc, OpeningOpeningJoinType.Invalid, openingConfig.OpeningType, () =>
            {
                window.WPF.PersistOpeningFromModifyOpeningConfigs(doc);
                foreach (var (host, opening) in picked)
                    new OpeningSettingApplyer(doc, host.Frames[0]).Apply(opening, openingConfig);
            }).Show();
            return Result.Succeeded;
        }
    }
}
