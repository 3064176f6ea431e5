using System;

using Autodesk.Revit.UI;
using Autodesk.Revit.DB;

using Mui = Ac.Mui;

using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using GarveDex.Revit.FramingExtensions4D.Classes.XmlConfigurations;
using GarveDex.Revit.FramingExtensions4D.Forms;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Framing.FramingServices
{
    public class FramingConfigurationsShower
    {
        public Result OpenFramingConfigurationWindow(BeamTypesCahce beamCache, BeamTypesCahce globalDetails, Document doc)
        {
            try
            {
                var x = WallPlusConfigRepository.GetConfigurationsRepository();// x is possible null

                GLOBAL_SETTINGS.GlobalBeamsCache = beamCache;

                var form = new MainWindow(GLOBAL_STATE.FRAME_HOST_TYPE, MainWindowType.Framing);
                if ((GLOBAL_STATE.FRAME_HOST_TYPE == FrameHostType.WallFrame || GLOBAL_STATE.FRAME_HOST_TYPE == FrameHostType.RoofFrame || GLOBAL_STATE.FRAME_HOST_TYPE == FrameHostType.FloorFrame)
                    && GLOBAL_STATE.WPT == WallPlusType.Framing && GarveDex.HelpWindow.ToolTipModlessWindow.HelpWindowBase.IsFramingToolSupported())
                {
                    var s = form.FindResource("MainWindowHelperStyle");
                    form.Style = s as System.Windows.Style;
                    if (GarveDex.CommonControls.UI.PopupVideo.VideoPopupControlHelpers.ShouldShowPopup(GLOBAL_STATE.VersionMinor))
                    {
                        form.Loaded += (s, e) =>
                        {
                            var helpButton = form.Template.FindName("HelpButton", form) as System.Windows.Controls.Button;
                            if (helpButton != null)
                            {
                                GarveDex.CommonControls.UI.PopupVideo.VideoPopupControl.StartPopupWindow(helpButton, GLOBAL_STATE.VersionMinor, "InitialPopup");
                            }
                        };
                    }
                }
                new DataClasses.DefaultConfig.Validation.FrameConfigurationMissingTypesValidator(form, doc, null);

                form.InitFramingConfigurationWindow(doc, beamCache, globalDetails);
                if (form.FromWasClosedByMissingTypesReport) return Result.Succeeded;
                form.SetTitle(Mui.Localization.GetString("globalCaptionDefaultFramingParameters"));
                form.Width = 1020;
                form.Height = 750;
                GarveDex.Common.UI.ConfigurabelWindowSettingsAutomatic.BindWindowSettingsToFile(form, "FramingConfigurationWindowSettings.xml", true, true);
                GarveDex.Common.UI.RevitOwnerWindowHandler.SetOwner(form);
                GarveDex.DataAnalytics.GoogleAnalytics.Ga4TrackerHelper.AttachGATrakcingToWindow(form, false);
                new Classes.Framing.FramingServices.ApplyConfig.ApplyConfigurationManager(form, new UIApplication(doc.Application)).Show();
                form = null;
                beamCache = null;
                globalDetails = null;
            }
            catch (Exception ex)
            {
            }
            return Result.Succeeded;
        }
    }
}
